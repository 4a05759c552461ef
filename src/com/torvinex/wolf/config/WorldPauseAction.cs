/*
 * Action with a single pause flag, written in a nested message under tag 20 after the BaseAction
 * fields.
 */
using JsonFx.Json;
using System.ComponentModel;
using raksha;
namespace com.torvinex.wolf.config
{
	public class WorldPauseAction : BaseAction, DerivedRakshaItem
	{
		[DefaultValueAttribute(false)]
		public bool pause;

		public WorldPauseAction () {}
		public WorldPauseAction(RakshaRoot root) : base (root) {}
		bool _wbase = false;
		protected override void ReadKey (int _key, ProtoInput _input)
		{
			if (_wbase) {
				switch(_key)
				{
				case 1: pause = _input.ReadBool(); break;
				default: base.ReadKey(_key, _input); break;
				}
			} else if (_key == 20) {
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
				_output.Write(20, this);
				_wbase = false;
			} else {
				// False is the default and is omitted, so a record without field 1 reads back with
				// pause false. The tag-20 message itself is still written, even when it is empty.
				if (pause != false) {
					_output.Write(1, pause);
				}
			}
		}
	}
}
