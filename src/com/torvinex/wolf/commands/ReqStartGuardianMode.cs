/*
 * A request with no fields: ReadKey skips every key it meets, and Write puts out nothing.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Starts guardian mode.</summary>
	public class ReqStartGuardianMode : RakshaItem
	{

		public ReqStartGuardianMode() {}
		public ReqStartGuardianMode(RakshaRoot root) : base(root) {}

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
