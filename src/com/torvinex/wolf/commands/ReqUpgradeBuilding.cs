/*
 * Starts a building upgrade from a building id, a start time and a target template id under keys 1
 * to 3. These are read and written in the same order.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Starts a building upgrade.</summary>
	public class ReqUpgradeBuilding : RakshaItem
	{
		public int buildingId;
		public long startTime;
		public string upgradeTargetTemplateId;

		public ReqUpgradeBuilding() {}
		public ReqUpgradeBuilding(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: buildingId = _input.ReadIntZ(); break;
				case 2: startTime = _input.ReadLongZ(); break;
				case 3: upgradeTargetTemplateId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// A building id of 0 is not sent and reads back as 0, the same as a missing one.
			if (buildingId != 0) _output.WriteZ(1, buildingId);
			if (startTime != 0) _output.WriteZ(2, startTime);
			if (!string.IsNullOrEmpty(upgradeTargetTemplateId)) _output.Write(3, upgradeTargetTemplateId);
		}
	}
}
