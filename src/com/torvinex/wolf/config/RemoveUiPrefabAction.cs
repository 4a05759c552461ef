/*
 * Names a UI prefab by id in an action whose id travels in a nested block under key 33, written
 * after the base action's fields. The _wbase flag routes key 1 read inside that block to this
 * class and all other keys to the base.
 */
namespace com.torvinex.wolf.config {
	using System.ComponentModel;
	
	using raksha;
	
	using com.torvinex.wolf;
	using com.torvinex.wolf.input;

	public class RemoveUiPrefabAction : BaseAction {
		
		private bool _wbase;
		
		[DefaultValue("")]
		public string id = string.Empty;
		
		public RemoveUiPrefabAction() {}
		public RemoveUiPrefabAction(RakshaRoot root) : base(root) {}
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			if (_wbase) {
				switch (_key) {
					case  1: id = _input.ReadString(); break;
					default: base.ReadKey(_key, _input); break;
				}
			}else if (_key == 33) {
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
				_output.Write(33, this);
				_wbase = false;
			}else{
				// An empty or null id is omitted, and the reader then keeps the empty-string
				// initializer.
				if (!string.IsNullOrEmpty(id)) _output.Write(1, id);
			}
		}
	}
}
