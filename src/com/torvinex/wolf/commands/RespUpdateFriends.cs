/*
 * Wraps the friends collection as one nested object under key 1. It is written every time and
 * stays null on read when the key is missing.
 */
using raksha;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>The player's friends as the server knows them.</summary>
	public class RespUpdateFriends : RakshaItem
	{
		public FriendsCollectionTO friends;

		public RespUpdateFriends() {}
		public RespUpdateFriends(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: friends = (FriendsCollectionTO)_input.ReadObject(typeof(FriendsCollectionTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			_output.Write(1, friends);
		}
	}
}
