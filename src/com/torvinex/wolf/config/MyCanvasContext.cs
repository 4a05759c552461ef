/*
 * Carries canvas client state, nested under field 1 of the ClientContext encoding: an edit-mode
 * flag, a building selector, a selected flag and a tab number. Field 1 therefore means the nested
 * message at the outer level and editMode at the inner one. _wbase, set by ReadKey and Write
 * around the nested step, tells the two apart.
 */
using raksha;

namespace com.torvinex.wolf.config
{
    using System.ComponentModel;
    using JsonFx.Json;
    public class MyCanvasContext : ClientContext
    {
            [DefaultValue(false)]
            public bool editMode;
            [DefaultValue(null)]
            public BuildingSelector buildingSelectedTest;
            [DefaultValue(BooleanOrDontCare.False)]
            public BooleanOrDontCare selected;
            [DefaultValue(0)]
            public int contextTab;
            private bool _wbase = false;
				public MyCanvasContext () {}
				public MyCanvasContext (RakshaRoot root) : base(root) {}
				protected override void ReadKey (int _key, ProtoInput _input)
				{
					if ( _wbase ) 
					{
						switch (_key) {
							case 1:
								editMode = _input.ReadBool ();
								break;
							case 2:
								// The selector is a nested object read as its own message.
								buildingSelectedTest = (BuildingSelector)_input.ReadObject (typeof(BuildingSelector));
								break;
							case 3:
								selected = (BooleanOrDontCare)(int)_input.ReadUint ();
								break;
							case 4:
								// ReadIntZ must stay paired with WriteZ in Write, or the tab value
								// will decode differently.
								contextTab = _input.ReadIntZ ();
								break;
							default:
								base.ReadKey(_key, _input);
								break;
						}
					}
					else if (_key == 1)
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
						_output.Write (1, this);
						_wbase = false;
					}
					else
					{
						if (editMode) {
							_output.Write (1, editMode);
						}
						if (buildingSelectedTest != null) {
							_output.Write (2, buildingSelectedTest);
						}
						if (selected != default(BooleanOrDontCare)) {
							_output.Write (3, (uint)selected);
						}
						if (contextTab != 0) {
							_output.WriteZ (4, contextTab);
						}
					}
				}
    }
}
