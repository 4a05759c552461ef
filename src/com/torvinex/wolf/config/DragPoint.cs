/*
 * Base of a family of drag point types; the concrete class is chosen by whether the data holds key
 * 1, 2 or 3. ReadAndCreate picks that class and then reads the whole record into it.
 */
using raksha;
using JsonFx.Json;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.config
{
	public class DragPoint : RakshaItem, DerivedRakshaItem {
		public DragPoint() {}
		public DragPoint(RakshaRoot root) : base(root) {}
		
	
		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1:
					_input.ReadObject(this);
					break;
				case 2:
					_input.ReadObject(this);
					break;
				case 3:
					_input.ReadObject(this);
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
		public static DragPoint ReadAndCreate(ProtoInput _input) {
			// Reads headers from a saved position until a known key picks a type or key 0 ends the
			// data, falling back to plain DragPoint. It then rewinds, so ReadObject sees every
			// field, including the deciding one.
			ProtoInput.CheckpointItem checkpoint = _input.StartCheckPoint();
			DragPoint res = null;
			while(res == null) {
				int key = _input.ReadFieldHeader();
				if (key == 0) {
					break;
				}
				switch(key) {
					case 1:
						res = new UIHighlightDragPoint();
						break;
					case 2:
						res = new WorldAbsoluteDragPoint();
						break;
					case 3:
						res = new WorldBuildingDragPoint();
						break;
					default:
						_input.Skip();
						break;
				}
			}
			
			if (res == null) {
				res = new DragPoint();
			}
			_input.RestoreCheckpoint(checkpoint);
			_input.ReadObject(res);
			return res;
		}

		public override void Write(ProtoOutput _output) {
		}
	}
}
