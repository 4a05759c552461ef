/*
 * Wraps one BattleSetupTO under key 1, read as a nested object and written back under the same
 * key.
 */
using raksha;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>Saves the last battle setup.</summary>
	public class ReqUpdatePreviousBattleSetup : RakshaItem
	{
		public BattleSetupTO battleSetup;

		public ReqUpdatePreviousBattleSetup() {}
		public ReqUpdatePreviousBattleSetup(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: battleSetup = (BattleSetupTO)_input.ReadObject(typeof(BattleSetupTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Written on every call, with none of the null or zero checks the string and number
			// fields get.
			_output.Write(1, battleSetup);
		}
	}
}
