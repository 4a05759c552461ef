/*
 * Stores a rectangle as a minimum corner and a size, both nested Vector2f objects under keys 1 and
 * 2.
 */
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config {
	public class Bounds : RakshaItem {
		[System.ComponentModel.DefaultValueAttribute(null)]
		public Vector2f min = null;
		[System.ComponentModel.DefaultValueAttribute(null)]
		public Vector2f size = null;
		
		public Bounds() {
			
		}
		
		public Bounds(RakshaRoot root) : base(root) {
			
		}
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1:
					min = (Vector2f)_input.ReadObject(typeof(Vector2f));
					break;
				case 2:
					size = (Vector2f)_input.ReadObject(typeof(Vector2f));
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
		/// <summary>
		/// A null corner or size is simply not written, and reading that data then leaves it null.
		/// </summary>
		override public void Write(ProtoOutput _output) {
			if(min != null) {
				_output.Write(1, min);
			}
			if(size != null) {
				_output.Write(2, size);
			}
		}
	}
}
