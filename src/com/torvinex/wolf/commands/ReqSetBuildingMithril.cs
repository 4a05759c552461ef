/*
 * Encodes a mithril setting for a building: numeric building id, mithril data id and level under
 * keys 1 to 3.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Sets a building's mithril upgrade.</summary>
	public class ReqSetBuildingMithril : RakshaItem
	{
		public int buildingId;
		public string mithrilDataId;
		public int mithrilLevel;

		public ReqSetBuildingMithril() {}
		public ReqSetBuildingMithril(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: buildingId = _input.ReadIntZ(); break;
				case 2: mithrilDataId = _input.ReadString(); break;
				case 3: mithrilLevel = _input.ReadIntZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (buildingId != 0) _output.WriteZ(1, buildingId);
			if (!string.IsNullOrEmpty(mithrilDataId)) _output.Write(2, mithrilDataId);
			// Level 0 is not written and an absent key 3 reads back as 0, so level 0 round-trips.
			if (mithrilLevel != 0) _output.WriteZ(3, mithrilLevel);
		}
	}
}
