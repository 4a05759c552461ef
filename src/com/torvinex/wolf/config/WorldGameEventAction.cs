/*
 * Names a WorldGameEventType in an action, written as an unsigned integer in a nested block under
 * key 26 after the base fields. The _wbase flag routes key 1 inside the block to this class and
 * other keys to the base.
 */
namespace com.torvinex.wolf.config {
	using System.ComponentModel;
	
	using raksha;
	
	using com.torvinex.wolf;
	using com.torvinex.wolf.input;

	public class WorldGameEventAction : BaseAction {
		
		private bool _wbase;
		
		[DefaultValue(WorldGameEventType.Init)]
		public WorldGameEventType type;
		
		public WorldGameEventAction() {}
		public WorldGameEventAction(RakshaRoot root) : base(root) {}
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			if (_wbase) {
				switch (_key) {
					case  1: type = (WorldGameEventType) _input.ReadUint(); break;
					default: base.ReadKey(_key, _input); break;
				}
			}else if (_key == 26) {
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
				_output.Write(26, this);
				_wbase = false;
			}else{
				// Init is the skipped value, so it is never written, and the reader is left with
				// the field's zero default.
				if (type != WorldGameEventType.Init) _output.Write(1, (uint) type);
			}
		}
	}
}
