/*
 * Sends an array of FacebookFriendTO objects under key 1. It is read back with ReadObjects and
 * written only when it holds at least one entry.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Sends the player's Facebook friends.</summary>
	public class ReqUpdateFriends : RakshaItem
	{
		/// <summary>
		/// Empty by default, so a message without key 1 yields no friends instead of null.
		/// </summary>
		public FacebookFriendTO[] facebookFriends = new FacebookFriendTO[0];

		public ReqUpdateFriends() {}
		public ReqUpdateFriends(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: facebookFriends = (FacebookFriendTO[])_input.ReadObjects(typeof(FacebookFriendTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (facebookFriends != null && facebookFriends.Length > 0) _output.Write(1, facebookFriends);
		}
	}
}
