/*
 * Holds the found PlayerToAttackTO as a nested object under key 1, with any other key skipped.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>The PvP opponent found.</summary>
	public class RespFindPlayerToAttack : RakshaItem
	{
		public PlayerToAttackTO playerToAttack;

		public RespFindPlayerToAttack() {}
		public RespFindPlayerToAttack(RakshaRoot root) : base(root) {}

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
			// Sent on every call, with no check for null.
			_output.Write(1, playerToAttack);
		}
	}
}
