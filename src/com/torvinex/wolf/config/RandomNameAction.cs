/*
 * Declares an action with no fields of its own. It still writes an empty nested block under key 46
 * after the base action's keys, and reading key 46 consumes that block, handing any key found
 * inside back to the base.
 */
namespace com.torvinex.wolf.config {
	using raksha;
	
	using com.torvinex.wolf;
	using com.torvinex.wolf.input;

	public class RandomNameAction : BaseAction {
		
		private bool _wbase;
		
		public RandomNameAction() {}
		public RandomNameAction(RakshaRoot root) : base(root) {}
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			if (_wbase) {
				switch (_key) {
					default: base.ReadKey(_key, _input); break;
				}
			}else if (_key == 46) {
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
				_output.Write(46, this);
				_wbase = false;
			}else{
			}
		}
	}
}
