/*
 * Parameterless action that adds no fields to BaseAction. It still writes an empty nested message
 * under tag 48, so that tag's presence is the only trace of this type in the data.
 */
using JsonFx.Json;
using raksha;
namespace com.torvinex.wolf.config
{
	public class AskForPushPermissionAction : BaseAction, DerivedRakshaItem
	{
		public AskForPushPermissionAction () {}
		public AskForPushPermissionAction(RakshaRoot root) : base (root) {}
		bool _wbase = false;
		protected override void ReadKey (int _key, ProtoInput _input)
		{
			if (_wbase) {
				switch(_key)
				{
				// No keys of its own: everything found inside tag 48 goes back to BaseAction.
				default: base.ReadKey(_key, _input); break;
				}
			} else if (_key == 48) {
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
				_output.Write(48, this);
				_wbase = false;
			} else {
			}
		}
	}
}
