/*
 * Tracks the player's place in a daily campaign and the resources taken from the current node.
 * Each field maps to a numeric key for reading and writing, and default values are left out of the
 * output.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.model
{
	/// <summary>The player's progress in the current daily campaign.</summary>
	public class DailyCampaignInfoTO : RakshaItem
	{
		public string currentCampaignId;
		public int currentNodeId;
		public long lastStartTime;
		/// <summary>
		/// Written only when true, so false is carried by the key's absence.
		/// </summary>
		public bool completed;
		public Resource[] raidedFromCurrentNode = new Resource[0];

		public DailyCampaignInfoTO() {}
		public DailyCampaignInfoTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: currentCampaignId = _input.ReadString(); break;
				case 2: currentNodeId = _input.ReadIntZ(); break;
				case 3: lastStartTime = _input.ReadLongZ(); break;
				case 4: completed = _input.ReadBool(); break;
				// Starts as an empty array and is replaced only when key 5 arrives.
				case 5: raidedFromCurrentNode = (Resource[])_input.ReadObjects(typeof(Resource)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(currentCampaignId)) _output.Write(1, currentCampaignId);
			if (currentNodeId != 0) _output.WriteZ(2, currentNodeId);
			if (lastStartTime != 0) _output.WriteZ(3, lastStartTime);
			if (completed) _output.Write(4, completed);
			if (raidedFromCurrentNode != null && raidedFromCurrentNode.Length > 0) _output.Write(5, raidedFromCurrentNode);
		}
	}
}
