/*
 * Carries a message's scope, language key, fallback text and expiry under keys 1 to 4, and writes
 * each one only when it differs from its default.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>A message from the game team, shown as a popup or toast.</summary>
	public class SystemMessageTO : RakshaItem
	{
		/// <summary>
		/// Unknown is 0, so a message whose key 1 is missing reads back with Unknown scope rather
		/// than Popup or Toast.
		/// </summary>
		public enum Scope { Unknown, Popup, Toast }
		public Scope scope;
		public string langKey;
		public string fallbackText;
		public long expiry;

		public SystemMessageTO() {}
		public SystemMessageTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: scope = (Scope)_input.ReadUint(); break;
				case 2: langKey = _input.ReadString(); break;
				case 3: fallbackText = _input.ReadString(); break;
				case 4: expiry = _input.ReadLongZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (scope != 0) _output.Write(1, (uint)scope);
			if (!string.IsNullOrEmpty(langKey)) _output.Write(2, langKey);
			if (!string.IsNullOrEmpty(fallbackText)) _output.Write(3, fallbackText);
			if (expiry != 0) _output.WriteZ(4, expiry);
		}
	}
}
