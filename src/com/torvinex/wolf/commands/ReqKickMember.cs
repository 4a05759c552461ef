/*
 * Encodes a request naming a member by clide with an optional comment; keys 1 and 2 are read and
 * written in matching order.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Removes a member from the alliance.</summary>
	public class ReqKickMember : RakshaItem
	{
		public string clide;
		public string comment;

		public ReqKickMember() {}
		public ReqKickMember(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: clide = _input.ReadString(); break;
				case 2: comment = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(clide)) _output.Write(1, clide);
			// Null and empty are both omitted, so an empty comment reads back as null.
			if (!string.IsNullOrEmpty(comment)) _output.Write(2, comment);
		}
	}
}
