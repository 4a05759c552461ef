/*
 * A field-less request: Write sends an empty body and ReadKey skips whatever keys arrive.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks which alliance members are online.</summary>
	public class ReqOnlineStatus : RakshaItem
	{

		public ReqOnlineStatus() {}
		public ReqOnlineStatus(RakshaRoot root) : base(root) {}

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
