/*
 * Holds the relic feature's configuration: the string ids of UI assets, a bidding requirement and
 * the number of alliances per war. Each object-typed property turns its id into a config object
 * through the GameConfig that GetDb returns, and keeps the result in a private cache field, so
 * these lookups only work once the item can reach a database. ReadKey handles one field per call
 * and skips unknown keys. Write emits fields in key order, leaving out empty ids and a count equal
 * to its default of 6.
 */
using com.torvinex.wolf.client;
using JsonFx.Json;
using raksha;
using System;
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
    /// <summary>Config object that tells relics where their assets/requirements are</summary>
    public class RelicConfig : RakshaItem
    {
        /// <summary>UI resources used to show relic profiles in the relic list</summary>
        public String[] relicListRelicUI_id = {};
        /// <summary>
        /// Cache for the resolved assets. It stays null until the getter finds a GameConfig, so
        /// every access retries until a database is reachable.
        /// </summary>
        private UnityAsset[] _relicListRelicUI;
        [JsonIgnore()]
        public UnityAsset[] relicListRelicUI {
            get {
                // There is no emptiness check on the id array here, so an empty id list is still
                // passed to GetUnityAssetsList. Once a non-null result is cached, later edits to
                // relicListRelicUI_id are not picked up.
                if (_relicListRelicUI == null  ) {
                    GameConfig _db = GetDb<GameConfig> ();
                    if (_db != null) {_relicListRelicUI = _db.GetUnityAssetsList (relicListRelicUI_id);}
                }
                return _relicListRelicUI;
            }
        }

        /// <summary>Main relics dialog resource</summary>
        [DefaultValue("")]
        public String relicsDialog_id = string.Empty;
        private UnityAsset _relicsDialog;
        [JsonIgnore()]
        public UnityAsset relicsDialog {
            get {
                // The empty-id check avoids a lookup when no dialog is configured. A cached asset
                // is kept even if relicsDialog_id changes afterwards. A null lookup result is
                // retried on the next access.
                if (_relicsDialog == null && !string.IsNullOrEmpty(relicsDialog_id)) {
                    GameConfig _db = GetDb<GameConfig> ();
                    if (_db != null) {_relicsDialog = _db.GetUnityAssetById (relicsDialog_id);}
                }
                return _relicsDialog;
            }
        }

        /// <summary>Resource used to show the relic war bidding system dialog</summary>
        [DefaultValue("")]
        public String relicWarBiddingDialog_id = string.Empty;
        private UnityAsset _relicWarBiddingDialog;
        [JsonIgnore()]
        public UnityAsset relicWarBiddingDialog {
            get {
                if (_relicWarBiddingDialog == null && !string.IsNullOrEmpty(relicWarBiddingDialog_id)) {
                    GameConfig _db = GetDb<GameConfig> ();
                    if (_db != null) {_relicWarBiddingDialog = _db.GetUnityAssetById (relicWarBiddingDialog_id);}
                }
                return _relicWarBiddingDialog;
            }
        }

        /// <summary>Alliances must match this requirement before being allowed to put a bid on a relic war</summary>
        [DefaultValue("")]
        public String biddingRegistrationRequirement_id = string.Empty;
        private RequirementTemplate _biddingRegistrationRequirement;
        [JsonIgnore()]
        public RequirementTemplate biddingRegistrationRequirement {
            get {
                // A requirement is resolved with the same cache-once rule, through
                // GetRequirementById rather than the asset lookups used above.
                if (_biddingRegistrationRequirement == null && !string.IsNullOrEmpty(biddingRegistrationRequirement_id)) {
                    GameConfig _db = GetDb<GameConfig> ();
                    if (_db != null) {_biddingRegistrationRequirement = _db.GetRequirementById (biddingRegistrationRequirement_id);}
                }
                return _biddingRegistrationRequirement;
            }
        }

        /// <summary>The number of alliances competing in a relic war at one time</summary>
        [DefaultValue(6)]
        public System.UInt32 numAlliancesInWar = 6;
        public RelicConfig() {
            
        }
        
        public RelicConfig(RakshaRoot root) : base(root) {       
            
        }
        
        /// <summary>
        /// Called once per field read from the stream. Keys 1 to 5 match the keys Write uses, and
        /// any other key is skipped so unknown fields do not stop parsing.
        /// </summary>
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1:
                    relicListRelicUI_id = _input.ReadStrings ();
                    break;
                case 2:
                    relicsDialog_id = _input.ReadString ();
                    break;
                case 3:
                    relicWarBiddingDialog_id = _input.ReadString ();
                    break;
                case 4:
                    biddingRegistrationRequirement_id = _input.ReadString ();
                    break;
                case 5:
                    numAlliancesInWar = _input.ReadUint ();
                    break;
                default:
                    _input.Skip ();
                    break;
            }
        }

        public override void Write (ProtoOutput _output)
        {
            // The id array is written on every call, even when it is empty; the other fields are
            // written only when they differ from their defaults.
            _output.Write (1, relicListRelicUI_id);
            if (!string.IsNullOrEmpty (relicsDialog_id))
                _output.Write (2, relicsDialog_id);
            if (!string.IsNullOrEmpty (relicWarBiddingDialog_id))
                _output.Write (3, relicWarBiddingDialog_id);
            if (!string.IsNullOrEmpty (biddingRegistrationRequirement_id))
                _output.Write (4, biddingRegistrationRequirement_id);
            // 6 mirrors the field initialiser and the DefaultValue attribute, so a reader that
            // never sees key 5 keeps 6. If the default changes, these three places must change
            // together.
            if (numAlliancesInWar != 6)
                _output.Write (5, numAlliancesInWar);
        }

    }
}
