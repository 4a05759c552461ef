/*
 * Action that applies a float value to a world variable named by key, in a mode taken from
 * WorldVariableMode. The three fields go into a nested message under tag 18.
 */
using JsonFx.Json;
using System.ComponentModel;
using raksha;
namespace com.torvinex.wolf.config
{
	public class WorldVariableAction : BaseAction, DerivedRakshaItem
	{
		[DefaultValueAttribute("")]
		public string key = string.Empty;

		/// <summary>
		/// Add is never written. A missing field 2 leaves the enum at its zero value, so it reads
		/// back as Add only if Add is zero.
		/// </summary>
		[DefaultValueAttribute(WorldVariableMode.Add)]
		public WorldVariableMode mode;

		[DefaultValueAttribute(0F)]
		public float value;

		public WorldVariableAction () {}
		public WorldVariableAction(RakshaRoot root) : base (root) {}
		bool _wbase = false;
		protected override void ReadKey (int _key, ProtoInput _input)
		{
			if (_wbase) {
				switch(_key)
				{
				case 1: key = _input.ReadString(); break;
				// Cast from the unsigned number Write produces. An out-of-range value becomes an
				// unnamed enum value rather than an error.
				case 2: mode = (WorldVariableMode)_input.ReadUint(); break;
				case 3: value = _input.ReadFloat(); break;
				default: base.ReadKey(_key, _input); break;
				}
			} else if (_key == 18) {
				_wbase = true;
				_input.ReadObject(this);
				_wbase = false;
			} else {
				base.ReadKey(_key, _input);
			}
		}
		public override void Write(ProtoOutput _output)
		{
			if (_wbase == false) {
				base.Write(_output);
				_wbase = true;
				_output.Write(18, this);
				_wbase = false;
			} else {
				if (!string.IsNullOrEmpty(key)) {
					_output.Write(1, key);
				}
				if (mode != WorldVariableMode.Add) {
					_output.Write(2, (uint)mode);
				}
				if (value != 0F) {
					_output.Write(3, value);
				}
			}
		}
	}
}
