/*
 * Drag point holding an absolute Position, nested under key 2 to match ReadAndCreate. The _wbase
 * flag tells ReadKey and Write which layer they are on: the outer one, where key 2 opens the
 * nested section, or the inner one, where key 1 holds the position.
 */
using raksha;
using JsonFx.Json;
using System.ComponentModel;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.config
{
	public class WorldAbsoluteDragPoint : DragPoint {
		public WorldAbsoluteDragPoint() {}
		public WorldAbsoluteDragPoint(RakshaRoot root) : base(root) {}
		
		[DefaultValue((string)null)]
		public Position position;
		private bool _wbase;
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			if (_wbase) {
				switch(_key) {
					case 1:
						position = (Position)_input.ReadObject(typeof(Position));
						break;
					default:
						base.ReadKey(_key, _input);
						break;
				}
			}
			else {
				if (_key == 2) {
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
				_output.Write(2, this);
				_wbase = false;
			}
			else {
				if (position != null) {
					_output.Write(1, position);
				}
			}
		}
	}
}
