/*
 * Encodes a paid skip for a building by numeric id, with an optional upgrade target template id
 * and the single resource spent.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.commands
{
	/// <summary>Pays to finish a building's work at once.</summary>
	public class ReqPayToSkipBuilding : RakshaItem
	{
		public int buildingId;
		public string upgradeTargetTemplateId;
		public Resource spent;

		public ReqPayToSkipBuilding() {}
		public ReqPayToSkipBuilding(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: buildingId = _input.ReadIntZ(); break;
				case 2: upgradeTargetTemplateId = _input.ReadString(); break;
				case 3: spent = (Resource)_input.ReadObject(typeof(Resource)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Zero is omitted, so building id 0 is indistinguishable from no id once read back.
			if (buildingId != 0) _output.WriteZ(1, buildingId);
			if (!string.IsNullOrEmpty(upgradeTargetTemplateId)) _output.Write(2, upgradeTargetTemplateId);
			// Written without a null check, unlike the guarded fields above.
			_output.Write(3, spent);
		}
	}
}
