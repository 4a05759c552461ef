/*
 * Holds the visited player's data as a PlayerTO under key 1, the same type and key that RespSync
 * uses for its player.
 */
using raksha;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>The visited player.</summary>
	public class RespVisitPlayer : RakshaItem
	{
		public PlayerTO player;

		public RespVisitPlayer() {}
		public RespVisitPlayer(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: player = (PlayerTO)_input.ReadObject(typeof(PlayerTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			_output.Write(1, player);
		}
	}
}
