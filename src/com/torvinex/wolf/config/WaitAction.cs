/*
 * Holds a wait duration and a worldBound flag as an action, carried in a nested block under key 31
 * after the base fields. The _wbase flag routes keys 1 and 3 to this class.
 */
namespace com.torvinex.wolf.config {
	using System.ComponentModel;
	
	using raksha;
	
	using com.torvinex.wolf;
	using com.torvinex.wolf.input;

	public class WaitAction : BaseAction {

		private bool _wbase;

		[DefaultValue(true)]
		public bool worldBound = true;
		[DefaultValue(0.0f)]
		public float seconds;

		public WaitAction() {}
		public WaitAction(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input) {
			if (_wbase) {
				switch (_key) {
					case  1: seconds = _input.ReadFloat(); break;
					case  3: worldBound = _input.ReadBool(); break;
					default: base.ReadKey(_key, _input); break;
				}
			}else if (_key == 31) {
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
				_output.Write(31, this);
				_wbase = false;
			}else{
				if (seconds != 0.0f) _output.Write(1, seconds);
				// worldBound defaults to true, so only false is written, and a missing key leaves
				// it true. A zero duration is likewise omitted.
				if (!worldBound) _output.Write(3, worldBound);
			}
		}
	}
}
