/*
 * Carries two strings and a BattleType for a replay action. These are serialised as the base
 * fields followed by a nested block under key 52 with keys 1 to 3. The _wbase flag is set only
 * around the nested call, so the re-entrant ReadKey or Write handles just this class's fields.
 */
namespace com.torvinex.wolf.config {
	using System.ComponentModel;
	
	using raksha;
	
	using com.torvinex.wolf;
	using com.torvinex.wolf.input;

	public class ShowReplayAction : BaseAction {
		
		private bool _wbase;
		
		[DefaultValue("")]
		public string attackerClide = string.Empty;
		[DefaultValue("")]
		public string replayId = string.Empty;
		[DefaultValue(BattleType.BTUnknown)]
		public BattleType battleType;
		
		public ShowReplayAction() {}
		public ShowReplayAction(RakshaRoot root) : base(root) {}
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			if (_wbase) {
				switch (_key) {
					case  1: attackerClide = _input.ReadString(); break;
					case  2: replayId = _input.ReadString(); break;
					// The battle type is stored as an unsigned integer and cast back to the enum.
					case  3: battleType = (BattleType) _input.ReadUint(); break;
					default: base.ReadKey(_key, _input); break;
				}
			}else if (_key == 52) {
				// read base type
				_wbase = true;
				_input.ReadObject(this);
				_wbase = false;
			}else{
				base.ReadKey(_key, _input);
			}
		}
		
		public override void Write(ProtoOutput _output) {
			if (!_wbase) {
				// write base type
				base.Write(_output);
				_wbase = true;
				_output.Write(52, this);
				_wbase = false;
			}else{
				// Empty strings and BTUnknown are omitted. They are also the values a reader keeps
				// when the keys are absent.
				if (!string.IsNullOrEmpty(attackerClide)) _output.Write(1, attackerClide);
				if (!string.IsNullOrEmpty(replayId)) _output.Write(2, replayId);
				if (battleType != BattleType.BTUnknown) _output.Write(3, (uint) battleType);
			}
		}
	}
}
