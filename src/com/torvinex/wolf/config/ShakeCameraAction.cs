/*
 * Holds an intensity and a time for a camera shake action, serialised in a nested block under key
 * 23 after the base fields. The _wbase flag marks when that block is being read or written.
 */
namespace com.torvinex.wolf.config {
	using System.ComponentModel;
	
	using raksha;
	
	using com.torvinex.wolf;
	using com.torvinex.wolf.input;

	public class ShakeCameraAction : BaseAction {
		
		private bool _wbase;
		
		[DefaultValue(0.10f)]
		public float intensity = 0.10f;
		[DefaultValue(0.25f)]
		public float time = 0.25f;
		
		public ShakeCameraAction() {}
		public ShakeCameraAction(RakshaRoot root) : base(root) {}
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			if (_wbase) {
				switch (_key) {
					case  2: intensity = _input.ReadFloat(); break;
					case  3: time = _input.ReadFloat(); break;
					default: base.ReadKey(_key, _input); break;
				}
			}else if (_key == 23) {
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
				_output.Write(23, this);
				_wbase = false;
			}else{
				// Each value is written only when it differs from its initializer, 0.10 and 0.25.
				// An absent key reads back as that initializer, so the values compared here and
				// the field initializers must stay equal.
				if (intensity != 0.10f) _output.Write(2, intensity);
				if (time != 0.25f) _output.Write(3, time);
			}
		}
	}
}
