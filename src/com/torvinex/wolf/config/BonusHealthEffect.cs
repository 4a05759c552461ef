/*
 * Carries a bonus health value and an additive flag under keys 1 and 2; Write skips 0 and false,
 * so a missing key reads back as those defaults.
 */
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config {
	public class BonusHealthEffect : RakshaItem {
		[System.ComponentModel.DefaultValueAttribute(0f)]
		public float value = 0;
		[System.ComponentModel.DefaultValueAttribute(false)]
		public bool additive = false;
		
		public BonusHealthEffect() {
			
		}
		
		public BonusHealthEffect(RakshaRoot root) : base(root) {
			
		}
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1:
					value = _input.ReadFloat();
					break;
				case 2:
					additive = _input.ReadBool();
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
		override public void Write(ProtoOutput _output) {
			if(value != 0) {
				_output.Write(1, value);
			}
			if(additive) {
				_output.Write(2, additive);
			}
		}
	}
}
