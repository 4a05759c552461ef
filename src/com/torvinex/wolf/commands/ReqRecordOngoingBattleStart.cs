/*
 * Encodes the start of an ongoing battle: its id and type, plus a replay object read and written
 * as nested data under key 3.
 */
using raksha;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>Records the start of a battle.</summary>
	public class ReqRecordOngoingBattleStart : RakshaItem
	{
		public string battleId;
		public BattleType battleType;
		public BattleReplayTO battleReplay;

		public ReqRecordOngoingBattleStart() {}
		public ReqRecordOngoingBattleStart(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: battleId = _input.ReadString(); break;
				case 2: battleType = (BattleType)_input.ReadUint(); break;
				case 3: battleReplay = (BattleReplayTO)_input.ReadObject(typeof(BattleReplayTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(battleId)) _output.Write(1, battleId);
			if (battleType != 0) _output.Write(2, (uint)battleType);
			// The replay is passed to Write with no presence check, while id and type are dropped
			// when unset.
			_output.Write(3, battleReplay);
		}
	}
}
