/*
 * Carries the battle stage and the deploy-dragging state as client context nested under field 5 of
 * the ClientContext encoding. ReadKey and Write set _wbase around that nested step, so fields 1
 * and 2 belong to this class only inside it.
 */
using raksha;

namespace com.torvinex.wolf.config
{
    using System.ComponentModel;
    using JsonFx.Json;
    public class InBattleContext : ClientContext
    {
            [DefaultValue(BattleDirectorStage.NotStarted)]
            public BattleDirectorStage inBattleStage;
            [DefaultValue(BattleDraggingState.AnyDraggingState)]
            public BattleDraggingState draggingDeploy;
            private bool _wbase = false;
				public InBattleContext () {}
				public InBattleContext (RakshaRoot root) : base(root) {}
				protected override void ReadKey (int _key, ProtoInput _input)
				{
					if ( _wbase ) 
					{
						switch (_key) {
							case 1:
								// Enums travel as unsigned integers and are cast through int on
								// read.
								inBattleStage = (BattleDirectorStage)(int)_input.ReadUint ();
								break;
							case 2:
								draggingDeploy = (BattleDraggingState)(int)_input.ReadUint ();
								break;
							default:
								base.ReadKey(_key, _input);
								break;
						}
					}
					else if (_key == 5)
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
						_output.Write (5, this);
						_wbase = false;
					}
					else
					{
						// Each enum is written only when it differs from its zero value, so a zero
						// value comes back on read from the field being absent.
						if (inBattleStage != default(BattleDirectorStage)) {
							_output.Write (1, (uint)inBattleStage);
						}
						if (draggingDeploy != default(BattleDraggingState)) {
							_output.Write (2, (uint)draggingDeploy);
						}
					}
				}
    }
}
