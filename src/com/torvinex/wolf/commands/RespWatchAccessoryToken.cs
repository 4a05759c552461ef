/*
 * Carries a token string under key 1 and its expiry as a signed long under key 2.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>The watch accessory's token and its expiry in server ms.</summary>
	public class RespWatchAccessoryToken : RakshaItem
	{
		public string token;
		public long expiry;

		public RespWatchAccessoryToken() {}
		public RespWatchAccessoryToken(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: token = _input.ReadString(); break;
				case 2: expiry = _input.ReadLongZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(token)) _output.Write(1, token);
			// An expiry of 0 is not written and reads back as 0, so a zero expiry cannot be told
			// apart from an absent one.
			if (expiry != 0) _output.WriteZ(2, expiry);
		}
	}
}
