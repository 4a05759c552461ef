/*
 * Holds a list of EnvironmentString values as an action. The list travels in a nested block under
 * key 49, written after the base action's own keys. The private _wbase flag switches ReadKey and
 * Write between handling that block's keys and passing work to the base class.
 */
namespace com.torvinex.wolf.config {
	using raksha;
	
	using com.torvinex.wolf;
	using com.torvinex.wolf.input;
	
	public class GotoURLAction : BaseAction {

		private bool _wbase;
		
		public EnvironmentString[] url = new EnvironmentString[0];
		
		public GotoURLAction() {}
		public GotoURLAction(RakshaRoot root) : base(root) {}
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			if (_wbase) {
				switch (_key) {
					case  1: url = (EnvironmentString[]) _input.ReadObjects(typeof(EnvironmentString)); break;
					default: base.ReadKey(_key, _input); break;
				}
			}else if (_key == 49) {
				// read base type
				_wbase = true;
				// ReadObject re-enters ReadKey with the flag set, so keys inside the nested block
				// reach the switch above. The flag is cleared afterwards so later base keys are
				// not sent to that switch.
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
				_output.Write(49, this);
				_wbase = false;
			}else{
				// A null list is left out, and a reader then keeps the empty array from the
				// initializer.
				if (url != null) _output.Write(1, url);
			}
		}
	}
}
