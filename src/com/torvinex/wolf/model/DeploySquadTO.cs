/*
 * Records which squad was placed and at which coordinates, reading three ints by key and writing
 * each one only when non-zero.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>Where a squad was deployed.</summary>
	public class DeploySquadTO : RakshaItem
	{
		public int squardId;
		public int x;
		public int y;

		public DeploySquadTO() {}
		public DeploySquadTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: squardId = _input.ReadIntZ(); break;
				case 2: x = _input.ReadIntZ(); break;
				case 3: y = _input.ReadIntZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// A squad id of 0 is not written, so it reads back the same as a missing id.
			if (squardId != 0) _output.WriteZ(1, squardId);
			if (x != 0) _output.WriteZ(2, x);
			if (y != 0) _output.WriteZ(3, y);
		}
	}
}
