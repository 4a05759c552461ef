/*
 * Carries three strings under keys 1 to 3 and skips any other key on read. Null and empty strings
 * are both left off, so either reads back as null.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>A Facebook friend and the game account behind it.</summary>
	public class FacebookFriendTO : RakshaItem
	{
		public string clide;
		public string facebookId;
		public string facebookName;

		public FacebookFriendTO() {}
		public FacebookFriendTO(RakshaRoot root) : base(root) {}

		/// <summary>
		/// Fields are matched by key number, so the order in which they arrive does not matter.
		/// </summary>
		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: clide = _input.ReadString(); break;
				case 2: facebookId = _input.ReadString(); break;
				case 3: facebookName = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(clide)) _output.Write(1, clide);
			if (!string.IsNullOrEmpty(facebookId)) _output.Write(2, facebookId);
			if (!string.IsNullOrEmpty(facebookName)) _output.Write(3, facebookName);
		}
	}
}
