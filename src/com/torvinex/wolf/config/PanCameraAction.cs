/*
 * Stores two floats, an optional EntitySelector and a seconds value as an action. These are
 * serialised as the base action's keys followed by a nested block under key 21 that carries keys 2
 * to 5. The _wbase flag is raised only while that block is read or written, so the same ReadKey
 * and Write calls reach either this block's fields or the base class.
 */
namespace com.torvinex.wolf.config {
	using System.ComponentModel;
	
	using raksha;
	
	using com.torvinex.wolf;
	using com.torvinex.wolf.input;

	public class PanCameraAction : BaseAction {
		
		private bool _wbase;
		
		[DefaultValue(0.0f)]
		public float x;
		[DefaultValue(0.0f)]
		public float y;
		[DefaultValue(null)]
		public EntitySelector selector;
		[DefaultValue(0.0f)]
		public float seconds;
		
		public PanCameraAction() {}
		public PanCameraAction(RakshaRoot root) : base(root) {}
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			if (_wbase) {
				switch (_key) {
					case  2: x = _input.ReadFloat(); break;
					case  3: y = _input.ReadFloat(); break;
					case  4: selector = (EntitySelector) _input.ReadObject(typeof(EntitySelector)); break;
					case  5: seconds = _input.ReadFloat(); break;
					default: base.ReadKey(_key, _input); break;
				}
			}else if (_key == 21) {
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
				_output.Write(21, this);
				_wbase = false;
			}else{
				// Zero and null values are skipped. On reading, an absent key leaves the field at
				// its zero or null default, so a round trip keeps the value.
				if (x != 0.0f) _output.Write(2, x);
				if (y != 0.0f) _output.Write(3, y);
				if (selector != null) _output.Write(4, selector);
				if (seconds != 0.0f) _output.Write(5, seconds);
			}
		}
	}
}
