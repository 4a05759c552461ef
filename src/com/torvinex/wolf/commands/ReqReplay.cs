/*
 * Encodes a replay request keyed by an attackClide value, a replay id and a battle type under keys
 * 1 to 3.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks for the replay of a battle.</summary>
	public class ReqReplay : RakshaItem
	{
		public string attackClide;
		public string replayId;
		public BattleType battleType;

		public ReqReplay() {}
		public ReqReplay(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: attackClide = _input.ReadString(); break;
				case 2: replayId = _input.ReadString(); break;
				// The type is read as an unsigned integer and cast to the enum; Write drops value
				// 0, which an absent key restores.
				case 3: battleType = (BattleType)_input.ReadUint(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(attackClide)) _output.Write(1, attackClide);
			if (!string.IsNullOrEmpty(replayId)) _output.Write(2, replayId);
			if (battleType != 0) _output.Write(3, (uint)battleType);
		}
	}
}
