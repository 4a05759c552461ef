/*
 * Marks a war-map client context that has no fields of its own. At the outer level it writes
 * itself under field 8, and the inner level adds nothing. On read it treats field 8 as that nested
 * message and passes every other field to ClientContext.
 */
using raksha;

namespace com.torvinex.wolf.config
{
    using JsonFx.Json;
    public class WarMapContext : ClientContext
    {
            private bool _wbase = false;
				public WarMapContext () {}
				public WarMapContext (RakshaRoot root) : base(root) {}
				protected override void ReadKey (int _key, ProtoInput _input)
				{
					if ( _wbase ) 
					{
						switch (_key) {
							default:
								base.ReadKey(_key, _input);
								break;
						}
					}
					else if (_key == 8)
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
						_output.Write (8, this);
						_wbase = false;
					}
					else
					{
					}
				}
    }
}
