/*
 * Carries one flag, canClickEnhance, as client context nested under field 10 of the ClientContext
 * encoding. It uses _wbase in ReadKey and Write to tell the outer level from the inner one.
 */
using raksha;

namespace com.torvinex.wolf.config
{
    using System.ComponentModel;
    using JsonFx.Json;
    public class EnhanceTitanContext : ClientContext
    {
            [DefaultValue(BooleanOrDontCare.False)]
            public BooleanOrDontCare canClickEnhance;
            private bool _wbase = false;
				public EnhanceTitanContext () {}
				public EnhanceTitanContext (RakshaRoot root) : base(root) {}
				protected override void ReadKey (int _key, ProtoInput _input)
				{
					if ( _wbase ) 
					{
						switch (_key) {
							case 1:
								canClickEnhance = (BooleanOrDontCare)(int)_input.ReadUint ();
								break;
							default:
								base.ReadKey(_key, _input);
								break;
						}
					}
					else if (_key == 10)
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
						_output.Write (10, this);
						_wbase = false;
					}
					else
					{
						// The flag is left out when it equals the enum's zero value. It is stored
						// as an unsigned integer, which ReadKey casts back through int.
						if (canClickEnhance != default(BooleanOrDontCare)) {
							_output.Write (1, (uint)canClickEnhance);
						}
					}
				}
    }
}
