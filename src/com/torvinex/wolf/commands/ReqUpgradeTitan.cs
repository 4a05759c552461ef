/*
 * Names a titan and the level to upgrade it to, under keys 1 and 2.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Upgrades a titan to a level.</summary>
	public class ReqUpgradeTitan : RakshaItem
	{
		public string titanId;
		public int upgradeLevel;

		public ReqUpgradeTitan() {}
		public ReqUpgradeTitan(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: titanId = _input.ReadString(); break;
				case 2: upgradeLevel = _input.ReadIntZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(titanId)) _output.Write(1, titanId);
			// A level of 0 is left out. A reader that sees no key 2 keeps upgradeLevel at 0.
			if (upgradeLevel != 0) _output.WriteZ(2, upgradeLevel);
		}
	}
}
