/*
 * Carries a building id and two optional ids under keys 1 to 3. A zero buildingId and a null or
 * empty string are not written, so a reader leaves such a field at its default, zero or null.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>A building whose statue or titan changes.</summary>
	public class ChangeBuildingTO : RakshaItem
	{
		public int buildingId;
		public string statueId;
		public string titanId;

		public ChangeBuildingTO() {}
		public ChangeBuildingTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: buildingId = _input.ReadIntZ(); break;
				case 2: statueId = _input.ReadString(); break;
				case 3: titanId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (buildingId != 0) _output.WriteZ(1, buildingId);
			if (!string.IsNullOrEmpty(statueId)) _output.Write(2, statueId);
			if (!string.IsNullOrEmpty(titanId)) _output.Write(3, titanId);
		}
	}
}
