/*
 * Marks a world-map client context with no fields of its own. Write puts the object under field 9,
 * and the inner level adds nothing. ReadKey reads field 9 as that nested message with _wbase set
 * and sends every other field to ClientContext.
 */
using raksha;

namespace com.torvinex.wolf.config
{
    using JsonFx.Json;
    public class WorldMapContext : ClientContext
    {
            private bool _wbase = false;
				public WorldMapContext () {}
				public WorldMapContext (RakshaRoot root) : base(root) {}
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
					else if (_key == 9)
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
						_output.Write (9, this);
						_wbase = false;
					}
					else
					{
					}
				}
    }
}
