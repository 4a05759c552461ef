/*
 * Moves a chosen titan and its squads through the proto stream. The titan id is written only when
 * non-empty, and the squad array only when it has items.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>The squads and titan of a battle setup.</summary>
	public class BattleSetupTO : RakshaItem
	{
		public string titanId;
		/// <summary>
		/// Starts empty so that a setup read without key 2 still has a non-null array.
		/// </summary>
		public BattleSquadTO[] squads = new BattleSquadTO[0];

		public BattleSetupTO() {}
		public BattleSetupTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: titanId = _input.ReadString(); break;
				case 2: squads = (BattleSquadTO[])_input.ReadObjects(typeof(BattleSquadTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(titanId)) _output.Write(1, titanId);
			if (squads != null && squads.Length > 0) _output.Write(2, squads);
		}
	}
}
