/*
 * Carries no fields. Write emits nothing and ReadKey skips every key, so each instance writes an
 * empty body.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks for the recent chat messages.</summary>
	public class ReqGetChat : RakshaItem
	{

		public ReqGetChat() {}
		public ReqGetChat(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
		}
	}
}
