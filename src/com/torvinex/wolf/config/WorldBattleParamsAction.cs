/*
 * Holds three battle settings of type BooleanOrDontCare, each initialised to DontCare. They are
 * serialised in a nested block under key 44 after the base action's fields. The _wbase flag is
 * raised only around the nested read or write, so the re-entrant call handles keys 1 to 3 here.
 */
namespace com.torvinex.wolf.config {
	using System.ComponentModel;
	
	using raksha;
	
	using com.torvinex.wolf;
	using com.torvinex.wolf.input;

	public class WorldBattleParamsAction : BaseAction {
		
		private bool _wbase;
		
		[DefaultValue(BooleanOrDontCare.DontCare)]
		public BooleanOrDontCare loseIfNoTroopsLeft = BooleanOrDontCare.DontCare;
		[DefaultValue(BooleanOrDontCare.DontCare)]
		public BooleanOrDontCare showResultScreen = BooleanOrDontCare.DontCare;
		[DefaultValue(BooleanOrDontCare.DontCare)]
		public BooleanOrDontCare winFromCastleDestroy = BooleanOrDontCare.DontCare;
		
		public WorldBattleParamsAction() {}
		public WorldBattleParamsAction(RakshaRoot root) : base(root) {}
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			if (_wbase) {
				switch (_key) {
					// Each setting is stored as an unsigned integer and cast back to
					// BooleanOrDontCare.
					case  1: loseIfNoTroopsLeft = (BooleanOrDontCare) _input.ReadUint(); break;
					case  2: showResultScreen = (BooleanOrDontCare) _input.ReadUint(); break;
					case  3: winFromCastleDestroy = (BooleanOrDontCare) _input.ReadUint(); break;
					default: base.ReadKey(_key, _input); break;
				}
			}else if (_key == 44) {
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
				_output.Write(44, this);
				_wbase = false;
			}else{
				// DontCare is omitted on write and is also the initializer, so an absent key reads
				// back as DontCare. This holds only while the initializers and these checks name
				// the same member.
				if (loseIfNoTroopsLeft != BooleanOrDontCare.DontCare) _output.Write(1, (uint) loseIfNoTroopsLeft);
				if (showResultScreen != BooleanOrDontCare.DontCare) _output.Write(2, (uint) showResultScreen);
				if (winFromCastleDestroy != BooleanOrDontCare.DontCare) _output.Write(3, (uint) winFromCastleDestroy);
			}
		}
	}
}
