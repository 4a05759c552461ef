/*
 * Holds two optional IntRange values in an action, serialised as the base fields followed by a
 * nested block under key 28 with keys 1 and 2. Setting _wbase before the nested write or read
 * makes the re-entrant call handle only this class's fields.
 */
namespace com.torvinex.wolf.config {
	using System.ComponentModel;
	
	using raksha;
	
	using com.torvinex.wolf;
	using com.torvinex.wolf.input;

	public class SetDeployZone : BaseAction {
		
		private bool _wbase;
		
		[DefaultValue(null)]
		public IntRange x;
		[DefaultValue(null)]
		public IntRange y;
		
		public SetDeployZone() {}
		public SetDeployZone(RakshaRoot root) : base(root) {}
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			if (_wbase) {
				switch (_key) {
					case  1: x = (IntRange) _input.ReadObject(typeof(IntRange)); break;
					case  2: y = (IntRange) _input.ReadObject(typeof(IntRange)); break;
					default: base.ReadKey(_key, _input); break;
				}
			}else if (_key == 28) {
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
				_output.Write(28, this);
				_wbase = false;
			}else{
				// Null ranges are skipped, so a missing key reads back as null.
				if (x != null) _output.Write(1, x);
				if (y != null) _output.Write(2, y);
			}
		}
	}
}
