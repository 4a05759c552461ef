/*
 * Carries the start of a daily campaign battle as three keyed fields. ReadKey fills them one key
 * at a time, and Write sends them under the same keys, 1 to 3.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Starts a daily campaign battle.</summary>
	public class ReqStartDailyCampaignBattle : RakshaItem
	{
		public string campaignId;
		public int campaignNode;
		public long startTime;

		public ReqStartDailyCampaignBattle() {}
		public ReqStartDailyCampaignBattle(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: campaignId = _input.ReadString(); break;
				case 2: campaignNode = _input.ReadIntZ(); break;
				case 3: startTime = _input.ReadLongZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(campaignId)) _output.Write(1, campaignId);
			// Zero values are left out. A reader that never sees key 2 keeps campaignNode at 0, so
			// a node of 0 reads back unchanged.
			if (campaignNode != 0) _output.WriteZ(2, campaignNode);
			if (startTime != 0) _output.WriteZ(3, startTime);
		}
	}
}
