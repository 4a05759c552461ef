/*
 * An empty request: Write emits no fields, and ReadKey skips every key it meets.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks for anything new; carries nothing.</summary>
	public class ReqPoll : RakshaItem
	{

		public ReqPoll() {}
		public ReqPoll(RakshaRoot root) : base(root) {}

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
