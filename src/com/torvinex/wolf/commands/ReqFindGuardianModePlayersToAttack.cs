/*
 * Has no fields. Write emits nothing and ReadKey skips every key it meets, so each instance writes
 * an empty body.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks for the guardian mode opponents.</summary>
	public class ReqFindGuardianModePlayersToAttack : RakshaItem
	{

		public ReqFindGuardianModePlayersToAttack() {}
		public ReqFindGuardianModePlayersToAttack(RakshaRoot root) : base(root) {}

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
