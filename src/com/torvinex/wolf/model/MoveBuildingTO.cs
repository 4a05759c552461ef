/*
 * Records a building's id and its old and new float positions; ReadKey fills them by key and Write
 * emits each value only when non-zero.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>A building moved in the village editor.</summary>
	public class MoveBuildingTO : RakshaItem
	{
		public uint id;
		public float previousX;
		public float previousY;
		public float newX;
		public float newY;

		public MoveBuildingTO() {}
		public MoveBuildingTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: id = _input.ReadUint(); break;
				case 2: previousX = _input.ReadFloat(); break;
				case 3: previousY = _input.ReadFloat(); break;
				case 4: newX = _input.ReadFloat(); break;
				case 5: newY = _input.ReadFloat(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// A coordinate of exactly 0 is left out and reads back as 0, so a move to or from the
			// origin still round-trips.
			if (id != 0) _output.Write(1, id);
			if (previousX != 0) _output.Write(2, previousX);
			if (previousY != 0) _output.Write(3, previousY);
			if (newX != 0) _output.Write(4, newX);
			if (newY != 0) _output.Write(5, newY);
		}
	}
}
