/*
 * Config action carrying a UI key and a show flag, serialised on top of BaseAction: the BaseAction
 * fields are written flat, and this class's two fields go inside a nested message under tag 34.
 */
using JsonFx.Json;
using System.ComponentModel;
using raksha;
namespace com.torvinex.wolf.config
{
	public class ActivateUiAction : BaseAction, DerivedRakshaItem
	{
		[DefaultValueAttribute("")]
		public string uiKey = string.Empty;

		[DefaultValueAttribute(false)]
		public bool show;

		public ActivateUiAction () {}
		public ActivateUiAction(RakshaRoot root) : base (root) {}
		/// <summary>
		/// Chooses which layer ReadKey and Write handle. It is true only while this object's own
		/// tag-34 message is being read or written, and it is reset afterwards so the next call
		/// starts at the base layer.
		/// </summary>
		bool _wbase = false;
		protected override void ReadKey (int _key, ProtoInput _input)
		{
			if (_wbase) {
				switch(_key)
				{
				case 1: uiKey = _input.ReadString(); break;
				case 2: show = _input.ReadBool(); break;
				default: base.ReadKey(_key, _input); break;
				}
			} else if (_key == 34) {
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
				_output.Write(34, this);
				_wbase = false;
			} else {
				if (!string.IsNullOrEmpty(uiKey)) {
					_output.Write(1, uiKey);
				}
				if (show != false) {
					_output.Write(2, show);
				}
			}
		}
	}
}
