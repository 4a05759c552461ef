/*
 * Holds guardian-mode settings that are read from and written to a keyed stream: numeric
 * thresholds and timings, plus string ids that name dialogs and a requirement. ReadKey fills one
 * field per recognised key and skips any other key. Write emits only the fields that differ from
 * their initial values, so an omitted key reads back as that initial value. The id strings are
 * turned into objects lazily through the GameConfig database, and each resolved object is cached
 * in a private field next to its getter.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
    public class GuardianModeConfig : RakshaItem
    {
        public GuardianModeConfig()
        {
        }


        /// <summary>
        /// Passes the root to the base constructor; the lazy getters below reach GameConfig through
        /// the base class's GetDb.
        /// </summary>
        public GuardianModeConfig(RakshaRoot root) : base(root) { }

        /// <summary>
        /// Key 5; Write leaves it out at zero, so an absent key reads back as 0.
        /// </summary>
        [DefaultValue(0L)]
        public uint snapshotsPerDay = 0U;


        [JsonIgnore]
        public UnityAsset inviteDialog {
            // A lookup happens only when nothing is cached, an id is set and GameConfig is
            // available. A null lookup result is not cached, so the next access tries again. Once
            // an object is cached, changing inviteDialog_id no longer changes what this returns.
            get {
                if( _inviteDialog == null && string.IsNullOrEmpty( inviteDialog_id ) == false ) {
                    var gameConfig = GetDb<GameConfig>();
                    if( gameConfig != null ) {
                        _inviteDialog = gameConfig.GetUnityAssetById( inviteDialog_id );
                    }
                }
                
                return _inviteDialog; 
            } 
        }
        private UnityAsset _inviteDialog;

        [JsonIgnore]
        public UnityAsset activeDialog {
            // Same lazy, cached lookup as inviteDialog, keyed by activeDialog_id.
            get {
                if( _activeDialog == null && string.IsNullOrEmpty( activeDialog_id ) == false ) {
                    var gameConfig = GetDb<GameConfig>();
                    if( gameConfig != null ) {
                        _activeDialog = gameConfig.GetUnityAssetById( activeDialog_id );
                    }
                }
                
                return _activeDialog; 
            } 
        }
        private UnityAsset _activeDialog;

        [JsonIgnore]
        public UnityAsset demotedDialog {
            get {
                if( _demotedDialog == null && string.IsNullOrEmpty( demotedDialog_id ) == false ) {
                    var gameConfig = GetDb<GameConfig>();
                    if( gameConfig != null ) {
                        _demotedDialog = gameConfig.GetUnityAssetById( demotedDialog_id );
                    }
                }
                
                return _demotedDialog; 
            } 
        }
        private UnityAsset _demotedDialog;

        [JsonIgnore]
        public RequirementTemplate mapOverlayDisplayReq {
            // Looks up a RequirementTemplate rather than a UnityAsset, but caches and retries
            // exactly as the dialog getters do.
            get {
                if( _mapOverlayDisplayReq == null && string.IsNullOrEmpty( mapOverlayDisplayReq_id ) == false ) {
                    var gameConfig = GetDb<GameConfig>();
                    if( gameConfig != null ) {
                        _mapOverlayDisplayReq = gameConfig.GetRequirementById( mapOverlayDisplayReq_id );
                    }
                }
                
                return _mapOverlayDisplayReq; 
            } 
        }
        private RequirementTemplate _mapOverlayDisplayReq;

        /// <summary>
        /// Key 26. It is separate from secondsGivenToResolveBattle (key 3), and each is read and
        /// written on its own.
        /// </summary>
        [DefaultValue(0L)]
        public uint battleTimeSecs = 0U;


        [JsonIgnore]
        public UnityAsset seasonIntroDialog {
            get {
                if( _seasonIntroDialog == null && string.IsNullOrEmpty( seasonIntroDialog_id ) == false ) {
                    var gameConfig = GetDb<GameConfig>();
                    if( gameConfig != null ) {
                        _seasonIntroDialog = gameConfig.GetUnityAssetById( seasonIntroDialog_id );
                    }
                }
                
                return _seasonIntroDialog; 
            } 
        }
        private UnityAsset _seasonIntroDialog;

        /// <summary>
        /// Key 1. Write skips it when it equals 5000, the initializer value, so a default threshold
        /// adds nothing to the output and still reads back as 5000.
        /// </summary>
        [DefaultValue(5000)]
        public uint guardianModeHonourThreshold = 5000U;

        /// <summary>
        /// Key 2; it is omitted from the output when it is 4500, matching its initializer.
        /// </summary>
        [DefaultValue(4500)]
        public uint guardianModeDropOutHonourThreshold = 4500U;

        [DefaultValue(300)]
        public uint secondsGivenToResolveBattle = 300U;

        /// <summary>
        /// An empty id means there is no dialog: the getter then returns null without a lookup, and
        /// Write omits key 20.
        /// </summary>
        [DefaultValue("")]
        public string inviteDialog_id = string.Empty;

        [DefaultValue("")]
        public string activeDialog_id = string.Empty;

        [DefaultValue("")]
        public string demotedDialog_id = string.Empty;

        [DefaultValue("")]
        public string mapOverlayDisplayReq_id = string.Empty;

        [DefaultValue("")]
        public string seasonIntroDialog_id = string.Empty;


        
        /// <summary>
        /// Key numbers without a case here, such as 4, 6 to 19, 22, 23 and 27 to 29, go to Skip
        /// along with any other unknown key. If a key appears twice, the later value overwrites the
        /// earlier one.
        /// </summary>
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch(_key) {
                case 1:
                    guardianModeHonourThreshold = _input.ReadUint();
                    break;
                case 2:
                    guardianModeDropOutHonourThreshold = _input.ReadUint();
                    break;
                case 3:
                    secondsGivenToResolveBattle = _input.ReadUint();
                    break;
                case 5:
                    snapshotsPerDay = _input.ReadUint();
                    break;
                case 20:
                    inviteDialog_id = _input.ReadString();
                    break;
                case 21:
                    activeDialog_id = _input.ReadString();
                    break;
                case 24:
                    demotedDialog_id = _input.ReadString();
                    break;
                case 25:
                    mapOverlayDisplayReq_id = _input.ReadString();
                    break;
                case 26:
                    battleTimeSecs = _input.ReadUint();
                    break;
                case 30:
                    seasonIntroDialog_id = _input.ReadString();
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }

        /// <summary>
        /// If every field holds its initial value, nothing is written. For example, setting only
        /// battleTimeSecs = 90 produces a single key 26 entry.
        /// </summary>
        public override void Write(ProtoOutput _output) {
            if (guardianModeHonourThreshold != 5000) {
                _output.Write(1, guardianModeHonourThreshold);
            }

            if (guardianModeDropOutHonourThreshold != 4500) {
                _output.Write(2, guardianModeDropOutHonourThreshold);
            }

            if (secondsGivenToResolveBattle != 300) {
                _output.Write(3, secondsGivenToResolveBattle);
            }

            if (snapshotsPerDay != 0) {
                _output.Write(5, snapshotsPerDay);
            }

            if (string.IsNullOrEmpty(inviteDialog_id) == false) {
                _output.Write(20, inviteDialog_id);
            }

            if (string.IsNullOrEmpty(activeDialog_id) == false) {
                _output.Write(21, activeDialog_id);
            }

            if (string.IsNullOrEmpty(demotedDialog_id) == false) {
                _output.Write(24, demotedDialog_id);
            }

            if (string.IsNullOrEmpty(mapOverlayDisplayReq_id) == false) {
                _output.Write(25, mapOverlayDisplayReq_id);
            }

            if (battleTimeSecs != 0) {
                _output.Write(26, battleTimeSecs);
            }

            if (string.IsNullOrEmpty(seasonIntroDialog_id) == false) {
                _output.Write(30, seasonIntroDialog_id);
            }
        }
    }
}
