/*
 * Records a command tag and a position for the keyed stream, writing each field only when it is
 * non-empty or non-zero.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>Where a commanded unit was sent.</summary>
	public class CommandUnitTO : RakshaItem
	{
		public string commandTag;
		public int x;
		public int y;

		public CommandUnitTO() {}
		public CommandUnitTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: commandTag = _input.ReadString(); break;
				// Coordinates are read with ReadIntZ and written with WriteZ, so the two calls
				// must stay paired; a coordinate of 0 is omitted and reads back as 0.
				case 2: x = _input.ReadIntZ(); break;
				case 3: y = _input.ReadIntZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(commandTag)) _output.Write(1, commandTag);
			if (x != 0) _output.WriteZ(2, x);
			if (y != 0) _output.WriteZ(3, y);
		}
	}
}
