/*
 * Carries a campaign group id and node id through a keyed stream: ReadKey fills the field for key
 * 1 or 2 and skips any other key, while Write emits only the non-empty strings.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>Which campaign node a battle is for.</summary>
	public class CampaignBattleInfoTO : RakshaItem
	{
		public string campaignGroupId;
		public string campaignNodeId;

		public CampaignBattleInfoTO() {}
		public CampaignBattleInfoTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: campaignGroupId = _input.ReadString(); break;
				case 2: campaignNodeId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// An empty id is not written, so after a round trip it reads back as null, not as an
			// empty string.
			if (!string.IsNullOrEmpty(campaignGroupId)) _output.Write(1, campaignGroupId);
			if (!string.IsNullOrEmpty(campaignNodeId)) _output.Write(2, campaignNodeId);
		}
	}
}
