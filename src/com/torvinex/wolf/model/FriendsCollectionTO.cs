/*
 * Wraps the friend list with its last refresh time; each FriendTO goes through the same keyed
 * stream, and an empty list or a zero time is left out.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>The player's friends and when they were last refreshed.</summary>
	public class FriendsCollectionTO : RakshaItem
	{
		/// <summary>
		/// Never null after construction, and a read without key 1 leaves it empty.
		/// </summary>
		public FriendTO[] friends = new FriendTO[0];
		public long lastRefreshTime;

		public FriendsCollectionTO() {}
		public FriendsCollectionTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: friends = (FriendTO[])_input.ReadObjects(typeof(FriendTO)); break;
				case 2: lastRefreshTime = _input.ReadLongZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (friends != null && friends.Length > 0) _output.Write(1, friends);
			if (lastRefreshTime != 0) _output.WriteZ(2, lastRefreshTime);
		}
	}
}
