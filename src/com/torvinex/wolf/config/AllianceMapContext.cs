/*
 * Carries alliance-map client state, a throne-room open flag and a throne-room role id, inside a
 * nested message under field 7 of the ClientContext encoding. ReadKey and Write set _wbase around
 * that nested step, so one pair of methods serves both the outer and the inner level. The
 * throneRoomRole property turns the id into a role from GameConfig when it is first asked for.
 */
using raksha;

namespace com.torvinex.wolf.config
{
    using System.ComponentModel;
    using JsonFx.Json;
    public class AllianceMapContext : ClientContext
    {
            [DefaultValue(BooleanOrDontCare.False)]
            public BooleanOrDontCare throneRoomOpen;
            private AllianceRole _throneRoomRole;
            [DefaultValue("")]
            public string throneRoomRole_id = string.Empty;
            /// <summary>
            /// Set only while the inner field-7 message is being read or written. While it is set,
            /// fields 1 and 2 belong to this class instead of the base.
            /// </summary>
            private bool _wbase = false;
				public AllianceMapContext () {}
				public AllianceMapContext (RakshaRoot root) : base(root) {}
				[JsonIgnore]
				public AllianceRole throneRoomRole {
					get {
						// Only a found role is cached. An empty id, a missing GameConfig or a
						// failed lookup returns null, and the next get looks it up again.
						if (_throneRoomRole == null && !string.IsNullOrEmpty (throneRoomRole_id)) {
							var db = GetDb<GameConfig> ();
							if (db != null) {
								_throneRoomRole = db.GetAllianceRoleConfigById (throneRoomRole_id);
							}
						}
						return _throneRoomRole;
					}
				}
				protected override void ReadKey (int _key, ProtoInput _input)
				{
					if ( _wbase ) 
					{
						switch (_key) {
							case 1:
								throneRoomOpen = (BooleanOrDontCare)(int)_input.ReadUint ();
								break;
							case 2:
								throneRoomRole_id = _input.ReadString ();
								break;
							default:
								base.ReadKey(_key, _input);
								break;
						}
					}
					else if (_key == 7)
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
						_output.Write (7, this);
						_wbase = false;
					}
					else
					{
						if (throneRoomOpen != default(BooleanOrDontCare)) {
							_output.Write (1, (uint)throneRoomOpen);
						}
						if (!string.IsNullOrEmpty (throneRoomRole_id)) {
							_output.Write (2, throneRoomRole_id);
						}
					}
				}
    }
}
