/*
 * Carries no fields. Write emits nothing and ReadKey skips each key it finds, so every instance
 * writes an empty body.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks for the state of every relic war.</summary>
	public class ReqGetAllRelicWarsState : RakshaItem
	{

		public ReqGetAllRelicWarsState() {}
		public ReqGetAllRelicWarsState(RakshaRoot root) : base(root) {}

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
