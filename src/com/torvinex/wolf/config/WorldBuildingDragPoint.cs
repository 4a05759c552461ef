/*
 * Drag point holding a BuildingSelector, nested under key 3. Write sets _wbase around
 * _output.Write(3, this), so the nested pass takes the else branch and emits only the selector
 * under key 1. ReadKey mirrors this: it reads key 3 as a nested object with the flag raised, then
 * resets it.
 */
using raksha;
using JsonFx.Json;
using System.ComponentModel;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.config
{
	public class WorldBuildingDragPoint : DragPoint {
		public WorldBuildingDragPoint() {}
		public WorldBuildingDragPoint(RakshaRoot root) : base(root) {}
		
		[DefaultValue((string)null)]
		public BuildingSelector selector;
		private bool _wbase;
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			if (_wbase) {
				switch(_key) {
					case 1:
						selector = (BuildingSelector)_input.ReadObject(typeof(BuildingSelector));
						break;
					default:
						base.ReadKey(_key, _input);
						break;
				}
			}
			else {
				if (_key == 3) {
					_wbase = true;
					_input.ReadObject(this);
					_wbase = false;
				}
				else {
					base.ReadKey(_key, _input);
				}
			}
		}

		public override void Write(ProtoOutput _output) {
			if (!_wbase) {
				base.Write(_output);
				_wbase = true;
				_output.Write(3, this);
				_wbase = false;
			}
			else {
				if (selector != null) {
					_output.Write(1, selector);
				}
			}
		}
	}
}
