/*
 * Carries the new shield expiry as a signed long under key 1. It is omitted when 0, so a missing
 * key reads back as 0.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>The player's new shield expiry.</summary>
	public class ShieldChangeTO : RakshaItem
	{
		public long shieldExpiry;

		public ShieldChangeTO() {}
		public ShieldChangeTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: shieldExpiry = _input.ReadLongZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (shieldExpiry != 0) _output.WriteZ(1, shieldExpiry);
		}
	}
}
