/*
 * Encodes a membership decision as three keyed fields that ReadKey and Write number alike: 1 for
 * the player id, 2 for the decision and 3 for an optional comment.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Accepts or rejects a player's request to join the alliance.</summary>
	public class ReqApproveMembership : RakshaItem
	{
		public string clide;
		public bool approved;
		public string comment;

		public ReqApproveMembership() {}
		public ReqApproveMembership(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: clide = _input.ReadString(); break;
				case 2: approved = _input.ReadBool(); break;
				case 3: comment = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(clide)) _output.Write(1, clide);
			// Only true is written, so a rejection sends no key 2 and the reader keeps approved at
			// its default false; for example, a rejection with no comment writes key 1 alone.
			if (approved) _output.Write(2, approved);
			if (!string.IsNullOrEmpty(comment)) _output.Write(3, comment);
		}
	}
}
