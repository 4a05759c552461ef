/*
 * Holds a battle result as one nested object under key 1, read by ReadObject and written by Write
 * without a presence check.
 */
using raksha;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>Saves the result of a battle.</summary>
	public class ReqSaveBattle : RakshaItem
	{
		public BattleResultTO battleResult;

		public ReqSaveBattle() {}
		public ReqSaveBattle(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: battleResult = (BattleResultTO)_input.ReadObject(typeof(BattleResultTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			_output.Write(1, battleResult);
		}
	}
}
