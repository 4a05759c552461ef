/*
 * Carries campaign-map client state, a campaign id plus current and selected level strings, as a
 * nested message under field 11 of the ClientContext encoding. ReadKey and Write set _wbase around
 * that nested step, so the same methods handle the outer and the inner level. The campaign
 * property looks the id up in GameConfig on first use.
 */
using raksha;

namespace com.torvinex.wolf.config
{
    using System.ComponentModel;
    using JsonFx.Json;
    public class CampaignMapContext : ClientContext
    {
            private CampaignGroup _campaign;
            [DefaultValue("")]
            public string campaign_id = string.Empty;
            [DefaultValue("")]
            public string currentLevel = string.Empty;
            [DefaultValue("")]
            public string selectedLevel = string.Empty;
            private bool _wbase = false;
				public CampaignMapContext () {}
				public CampaignMapContext (RakshaRoot root) : base(root) {}
				[JsonIgnore]
				public CampaignGroup campaign {
					get {
						// The result is cached only when found, so an empty id or an unavailable
						// GameConfig gives null now and a fresh lookup later.
						if (_campaign == null && !string.IsNullOrEmpty (campaign_id)) {
							var db = GetDb<GameConfig> ();
							if (db != null) {
								_campaign = db.GetCampaignGroupById (campaign_id);
							}
						}
						return _campaign;
					}
				}
				protected override void ReadKey (int _key, ProtoInput _input)
				{
					if ( _wbase ) 
					{
						switch (_key) {
							case 1:
								campaign_id = _input.ReadString ();
								break;
							case 2:
								currentLevel = _input.ReadString ();
								break;
							case 3:
								selectedLevel = _input.ReadString ();
								break;
							default:
								base.ReadKey(_key, _input);
								break;
						}
					}
					else if (_key == 11)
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
						// At the outer level the base writes first. This object is then written
						// again as field 11 with _wbase set, which re-enters Write and emits
						// fields 1 to 3. The flag is cleared afterwards.
						base.Write (_output);
						_wbase = true;
						_output.Write (11, this);
						_wbase = false;
					}
					else
					{
						if (!string.IsNullOrEmpty (campaign_id)) {
							_output.Write (1, campaign_id);
						}
						if (!string.IsNullOrEmpty (currentLevel)) {
							_output.Write (2, currentLevel);
						}
						if (!string.IsNullOrEmpty (selectedLevel)) {
							_output.Write (3, selectedLevel);
						}
					}
				}
    }
}
