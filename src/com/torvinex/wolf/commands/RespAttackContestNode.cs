/*
 * Wraps one PlayerToAttackTO, read as a nested object under key 1 and written back under the same
 * key.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>The opponent behind an attacked contest node.</summary>
	public class RespAttackContestNode : RakshaItem
	{
		public PlayerToAttackTO playerToAttack;

		public RespAttackContestNode() {}
		public RespAttackContestNode(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: playerToAttack = (PlayerToAttackTO)_input.ReadObject(typeof(PlayerToAttackTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Passed to Write on every call without a null check.
			_output.Write(1, playerToAttack);
		}
	}
}
