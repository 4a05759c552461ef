/*
 * Describes a damage range and its type as five fields read and written under keys 1 to 5. Write
 * omits each field still at zero, empty or false. For example, a DamageInfo with only min 5 and
 * max 10 set emits just keys 1 and 2, and it reads back with type empty and both flags false.
 */
using raksha;
using JsonFx.Json;
using System.ComponentModel;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.config
{
	public class DamageInfo : RakshaItem {
		public DamageInfo() {}
		public DamageInfo(RakshaRoot root) : base(root) {}
		
		[DefaultValue(0f)]
		public float min;
		[DefaultValue(0f)]
		public float max;
		[DefaultValue("")]
		public string type = string.Empty;
		[DefaultValue(false)]
		public bool percentage;
		[DefaultValue(false)]
		public bool ignoreProductionEffects;
	
		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1:
					min = _input.ReadFloat();
					break;
				case 2:
					max = _input.ReadFloat();
					break;
				case 3:
					type = _input.ReadString();
					break;
				case 4:
					percentage = _input.ReadBool();
					break;
				case 5:
					ignoreProductionEffects = _input.ReadBool();
					break;
				default:
					_input.Skip();
					break;
			}
		}

		public override void Write(ProtoOutput _output) {
			if (min != 0f) {
				_output.Write(1, min);
			}
			if (max != 0f) {
				_output.Write(2, max);
			}
			if (!string.IsNullOrEmpty(type)) {
				_output.Write(3, type);
			}
			if (percentage) {
				_output.Write(4, percentage);
			}
			if (ignoreProductionEffects) {
				_output.Write(5, ignoreProductionEffects);
			}
		}
	}
}
