/*
 * Carries the world type as client context nested under field 6 of the ClientContext encoding. It
 * uses _wbase in ReadKey and Write to tell the outer level from the inner one.
 */
using raksha;

namespace com.torvinex.wolf.config
{
    using System.ComponentModel;
    using JsonFx.Json;
    public class PreWorldLoadContext : ClientContext
    {
            [DefaultValue(WorldType.UnknownWorldType)]
            public WorldType worldType;
            private bool _wbase = false;
				public PreWorldLoadContext () {}
				public PreWorldLoadContext (RakshaRoot root) : base(root) {}
				protected override void ReadKey (int _key, ProtoInput _input)
				{
					if ( _wbase ) 
					{
						switch (_key) {
							case 1:
								worldType = (WorldType)(int)_input.ReadUint ();
								break;
							default:
								base.ReadKey(_key, _input);
								break;
						}
					}
					else if (_key == 6)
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
						_output.Write (6, this);
						_wbase = false;
					}
					else
					{
						// Left out when it equals the enum's zero value; read back as an unsigned
						// integer cast through int.
						if (worldType != default(WorldType)) {
							_output.Write (1, (uint)worldType);
						}
					}
				}
    }
}
