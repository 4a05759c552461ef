/*
 * Carries a dialog class name and a content string as client context, nested under field 4 of the
 * ClientContext encoding. ReadKey and Write set _wbase around the nested step, so fields 1 and 2
 * belong to this class only inside it.
 */
using raksha;

namespace com.torvinex.wolf.config
{
    using System.ComponentModel;
    using JsonFx.Json;
    public class DialogTypeContext : ClientContext
    {
            [DefaultValue("")]
            public string dialogClass = string.Empty;
            [DefaultValue("")]
            public string content = string.Empty;
            private bool _wbase = false;
				public DialogTypeContext () {}
				public DialogTypeContext (RakshaRoot root) : base(root) {}
				protected override void ReadKey (int _key, ProtoInput _input)
				{
					if ( _wbase ) 
					{
						switch (_key) {
							case 1:
								dialogClass = _input.ReadString ();
								break;
							case 2:
								content = _input.ReadString ();
								break;
							default:
								base.ReadKey(_key, _input);
								break;
						}
					}
					else if (_key == 4)
					{
						_wbase = true;
						_input.ReadObject (this);
						_wbase = false;
					}
					else
					{
						base.ReadKey(_key, _input);
					}
				}
				public override void Write (ProtoOutput _output)
				{
					if (!_wbase)
					{
						base.Write (_output);
						_wbase = true;
						// Writes this object again as field 4. With _wbase now true, the recursive
						// Write emits dialogClass and content, and the flag is then cleared so the
						// next outer Write starts fresh.
						_output.Write (4, this);
						_wbase = false;
					}
					else
					{
						if (!string.IsNullOrEmpty (dialogClass)) {
							_output.Write (1, dialogClass);
						}
						if (!string.IsNullOrEmpty (content)) {
							_output.Write (2, content);
						}
					}
				}
    }
}
