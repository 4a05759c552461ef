/*
 * Carries two signed integers, the arena points and the honor position, under keys 1 and 2.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>The arena standing after a saved battle.</summary>
	public class RespSaveBattle : RakshaItem
	{
		public int arenaPoints;
		public int arenaHonorPosition;

		public RespSaveBattle() {}
		public RespSaveBattle(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: arenaPoints = _input.ReadIntZ(); break;
				case 2: arenaHonorPosition = _input.ReadIntZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// A zero value is left out and reads back as 0 from the field's default. Each key uses
			// the Z form on both the read side and the write side.
			if (arenaPoints != 0) _output.WriteZ(1, arenaPoints);
			if (arenaHonorPosition != 0) _output.WriteZ(2, arenaHonorPosition);
		}
	}
}
