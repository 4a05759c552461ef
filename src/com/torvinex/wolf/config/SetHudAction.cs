/*
 * Chooses a HudType and two flags in an action, carried in a nested block under key 16 after the
 * base fields. The _wbase flag routes block keys 5 to 7 to this class and other keys to the base.
 */
namespace com.torvinex.wolf.config {
	using System.ComponentModel;
	
	using raksha;
	
	using com.torvinex.wolf;
	using com.torvinex.wolf.input;

	public class SetHudAction : BaseAction {
		
		private bool _wbase;
		
		[DefaultValue(HudType.NoHud)]
		public HudType type;
		[DefaultValue(true)]
		public bool canExit = true;
		[DefaultValue(false)]
		public bool hidden;
		
		public SetHudAction() {}
		public SetHudAction(RakshaRoot root) : base(root) {}
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			if (_wbase) {
				switch (_key) {
					// The enum travels as an unsigned integer and is cast straight back to
					// HudType.
					case  5: type = (HudType) _input.ReadUint(); break;
					case  6: canExit = _input.ReadBool(); break;
					case  7: hidden = _input.ReadBool(); break;
					default: base.ReadKey(_key, _input); break;
				}
			}else if (_key == 16) {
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
				_output.Write(16, this);
				_wbase = false;
			}else{
				if (type != HudType.NoHud) _output.Write(5, (uint) type);
				// canExit defaults to true, so only false is written; an absent key leaves the
				// true from the initializer.
				if (!canExit) _output.Write(6, canExit);
				if (hidden) _output.Write(7, hidden);
			}
		}
	}
}
