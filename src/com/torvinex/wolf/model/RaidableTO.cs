/*
 * Holds a village's raidable buildings as one array under key 1, each entry read as a
 * RaidableBuildingTO.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>What can be raided from a village.</summary>
	public class RaidableTO : RakshaItem
	{
		public RaidableBuildingTO[] buildings = new RaidableBuildingTO[0];

		public RaidableTO() {}
		public RaidableTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: buildings = (RaidableBuildingTO[])_input.ReadObjects(typeof(RaidableBuildingTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Nothing is written for an empty array, and a reader then keeps its own empty
			// default.
			if (buildings != null && buildings.Length > 0) _output.Write(1, buildings);
		}
	}
}
