/*
 * Sends a building id as key 1 and an optional upgrade target template id as key 2. The id uses
 * the Z reader and writer, and each field is dropped when it is 0 or empty.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Finishes a building's construction or removal.</summary>
	public class ReqFinishBuilding : RakshaItem
	{
		public int buildingId;
		public string upgradeTargetTemplateId;

		public ReqFinishBuilding() {}
		public ReqFinishBuilding(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: buildingId = _input.ReadIntZ(); break;
				case 2: upgradeTargetTemplateId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (buildingId != 0) _output.WriteZ(1, buildingId);
			if (!string.IsNullOrEmpty(upgradeTargetTemplateId)) _output.Write(2, upgradeTargetTemplateId);
		}
	}
}
