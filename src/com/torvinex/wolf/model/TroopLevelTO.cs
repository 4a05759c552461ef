/*
 * Pairs an upgrade path id with the level reached on it, read and written by key.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>The level reached on a troop upgrade path.</summary>
	public class TroopLevelTO : RakshaItem
	{
		public string upgradePathId;
		public int level;

		public TroopLevelTO() {}
		public TroopLevelTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: upgradePathId = _input.ReadString(); break;
				case 2: level = _input.ReadIntZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(upgradePathId)) _output.Write(1, upgradePathId);
			// Level 0 is not written, so a reader cannot tell level 0 from a missing level, and
			// both read as 0.
			if (level != 0) _output.WriteZ(2, level);
		}
	}
}
