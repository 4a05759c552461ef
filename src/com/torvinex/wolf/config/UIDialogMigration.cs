/*
 * Keeps the string ids of eighteen UI dialog assets as a RakshaItem record and turns each id into
 * a UnityAsset only when it is asked for. ReadKey fills the public *_id strings from a keyed
 * ProtoInput stream, one field per call. Write sends every non-empty id back out under the same
 * key. Each JsonIgnore property looks its id up in the GameConfig reached through GetDb and keeps
 * the result in a private backing field. Only the ids are persisted; the backing fields are a
 * cache that stays null until a lookup gives something back.
 */
namespace com.torvinex.wolf.config
{
    using JsonFx.Json;
    using raksha;
    using System.ComponentModel;

    /// <summary>
    /// All eighteen dialogs use the same three parts: a private UnityAsset cache, a public *_id
    /// string, and a read-only property that joins them. Adding a dialog means adding all three,
    /// plus a ReadKey case and a Write block that share one unused key number.
    /// </summary>
    public class UIDialogMigration : RakshaItem
    {
        /// <summary>
        /// Cache for AlertToast, filled only by its getter and never cleared. Once it is set, the
        /// same asset is returned even if AlertToast_id is changed afterwards.
        /// </summary>
        private UnityAsset _AlertToast;
        private UnityAsset _AllianceLeaderboardDialog;
        private UnityAsset _AllianceRoleChangeDialog;
        private UnityAsset _BattleLogDialog;
        private UnityAsset _BattleResult;
        private UnityAsset _BattleSequenceResult;
        private UnityAsset _CreateAllianceDialog;
        private UnityAsset _EmailAccessEntryDialog;
        private UnityAsset _EnterAccessCodeDialog;
        private UnityAsset _JoinAllianceDialog;
        private UnityAsset _KingDefeatedDialog;
        private UnityAsset _LeagueLevelsDialog;
        private UnityAsset _MessageEntryDialog;
        private UnityAsset _NameYourVillageDialog;
        private UnityAsset _RecoveryCodeDialog;
        private UnityAsset _ShopDialog;
        private UnityAsset _WaitingJoinAllianceDialog;
        /// <summary>
        /// Last of the caches. Like the others, it holds null until the first lookup that returns a
        /// non-null asset.
        /// </summary>
        private UnityAsset _WarResultDialog;
        /// <summary>
        /// The *_id fields are what gets serialized. DefaultValue("") matches the constructor value
        /// and the value that Write treats as absent.
        /// </summary>
        [DefaultValue("")]
        public string AlertToast_id;
        [DefaultValue("")]
        public string AllianceLeaderboardDialog_id;
        [DefaultValue("")]
        public string AllianceRoleChangeDialog_id;
        [DefaultValue("")]
        public string BattleLogDialog_id;
        [DefaultValue("")]
        public string BattleResult_id;
        [DefaultValue("")]
        public string BattleSequenceResult_id;
        [DefaultValue("")]
        public string CreateAllianceDialog_id;
        [DefaultValue("")]
        public string EmailAccessEntryDialog_id;
        /// <summary>
        /// Carried under key 8 in ReadKey and Write.
        /// </summary>
        [DefaultValue("")]
        public string EnterAccessCodeDialog_id;
        [DefaultValue("")]
        public string JoinAllianceDialog_id;
        [DefaultValue("")]
        public string KingDefeatedDialog_id;
        [DefaultValue("")]
        public string LeagueLevelsDialog_id;
        [DefaultValue("")]
        public string MessageEntryDialog_id;
        [DefaultValue("")]
        public string NameYourVillageDialog_id;
        /// <summary>
        /// Carried under key 0x11 (17); no field here uses keys 15 and 16.
        /// </summary>
        [DefaultValue("")]
        public string RecoveryCodeDialog_id;
        /// <summary>
        /// Carried under key 0x13 (19); key 18 is not used by this record.
        /// </summary>
        [DefaultValue("")]
        public string ShopDialog_id;
        /// <summary>
        /// Carried under key 20, written in decimal in ReadKey and Write, unlike its hex-written
        /// neighbours.
        /// </summary>
        [DefaultValue("")]
        public string WaitingJoinAllianceDialog_id;
        /// <summary>
        /// Carried under key 0x15 (21), the highest key this record reads or writes.
        /// </summary>
        [DefaultValue("")]
        public string WarResultDialog_id;

        /// <summary>
        /// Sets every id to string.Empty, the same value that Write leaves out. A record built here
        /// and then given no keys therefore writes nothing. The cache fields start null.
        /// </summary>
        public UIDialogMigration()
        {
            this.AlertToast_id = string.Empty;
            this.AllianceLeaderboardDialog_id = string.Empty;
            this.AllianceRoleChangeDialog_id = string.Empty;
            this.BattleLogDialog_id = string.Empty;
            this.BattleResult_id = string.Empty;
            this.BattleSequenceResult_id = string.Empty;
            this.CreateAllianceDialog_id = string.Empty;
            this.EmailAccessEntryDialog_id = string.Empty;
            this.EnterAccessCodeDialog_id = string.Empty;
            this.JoinAllianceDialog_id = string.Empty;
            this.KingDefeatedDialog_id = string.Empty;
            this.LeagueLevelsDialog_id = string.Empty;
            this.MessageEntryDialog_id = string.Empty;
            this.NameYourVillageDialog_id = string.Empty;
            this.RecoveryCodeDialog_id = string.Empty;
            this.ShopDialog_id = string.Empty;
            this.WaitingJoinAllianceDialog_id = string.Empty;
            this.WarResultDialog_id = string.Empty;
        }

        /// <summary>
        /// Gives the same initial state as the parameterless constructor and also passes root to
        /// the RakshaItem base. The two constructors must stay in step: a default added to one has
        /// to be added to the other.
        /// </summary>
        public UIDialogMigration(RakshaRoot root) : base(root)
        {
            this.AlertToast_id = string.Empty;
            this.AllianceLeaderboardDialog_id = string.Empty;
            this.AllianceRoleChangeDialog_id = string.Empty;
            this.BattleLogDialog_id = string.Empty;
            this.BattleResult_id = string.Empty;
            this.BattleSequenceResult_id = string.Empty;
            this.CreateAllianceDialog_id = string.Empty;
            this.EmailAccessEntryDialog_id = string.Empty;
            this.EnterAccessCodeDialog_id = string.Empty;
            this.JoinAllianceDialog_id = string.Empty;
            this.KingDefeatedDialog_id = string.Empty;
            this.LeagueLevelsDialog_id = string.Empty;
            this.MessageEntryDialog_id = string.Empty;
            this.NameYourVillageDialog_id = string.Empty;
            this.RecoveryCodeDialog_id = string.Empty;
            this.ShopDialog_id = string.Empty;
            this.WaitingJoinAllianceDialog_id = string.Empty;
            this.WarResultDialog_id = string.Empty;
        }

        /// <summary>
        /// JsonIgnore keeps the resolved asset out of JsonFx serialization, so only AlertToast_id
        /// goes through JSON.
        /// </summary>
        [JsonIgnore]
        public UnityAsset AlertToast
        {
            get
            {
                // The lookup runs only when nothing is cached and an id exists. A null or empty id
                // returns null without touching GameConfig.
                if ((this._AlertToast == null) && !string.IsNullOrEmpty(this.AlertToast_id))
                {
                    // GameConfig is fetched again on every access that has nothing cached, rather
                    // than being kept on the record.
                    GameConfig db = base.GetDb<GameConfig>();
                    // With no GameConfig available, the getter returns null and leaves the cache
                    // empty. A later access then tries the lookup again.
                    if (db != null)
                    {
                        // The cache takes whatever GetUnityAssetById returns. If that is null, the
                        // next access repeats the lookup.
                        this._AlertToast = db.GetUnityAssetById(this.AlertToast_id);
                    }
                }
                // Callers must handle null here: it comes back for an empty id, an unavailable
                // GameConfig, or a lookup that yields null.
                return this._AlertToast;
            }
        }

        /// <summary>
        /// Same lazy lookup, driven by AllianceLeaderboardDialog_id (key 2).
        /// </summary>
        [JsonIgnore]
        public UnityAsset AllianceLeaderboardDialog
        {
            get
            {
                if ((this._AllianceLeaderboardDialog == null) && !string.IsNullOrEmpty(this.AllianceLeaderboardDialog_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if (db != null)
                    {
                        this._AllianceLeaderboardDialog = db.GetUnityAssetById(this.AllianceLeaderboardDialog_id);
                    }
                }
                return this._AllianceLeaderboardDialog;
            }
        }

        /// <summary>
        /// Resolves AllianceRoleChangeDialog_id (key 3) through the same cached GameConfig lookup.
        /// </summary>
        [JsonIgnore]
        public UnityAsset AllianceRoleChangeDialog
        {
            get
            {
                if ((this._AllianceRoleChangeDialog == null) && !string.IsNullOrEmpty(this.AllianceRoleChangeDialog_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if (db != null)
                    {
                        this._AllianceRoleChangeDialog = db.GetUnityAssetById(this.AllianceRoleChangeDialog_id);
                    }
                }
                return this._AllianceRoleChangeDialog;
            }
        }

        /// <summary>
        /// Resolves BattleLogDialog_id (key 4). Each access after a successful lookup returns the
        /// cached object without calling GameConfig.
        /// </summary>
        [JsonIgnore]
        public UnityAsset BattleLogDialog
        {
            get
            {
                if ((this._BattleLogDialog == null) && !string.IsNullOrEmpty(this.BattleLogDialog_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if (db != null)
                    {
                        this._BattleLogDialog = db.GetUnityAssetById(this.BattleLogDialog_id);
                    }
                }
                return this._BattleLogDialog;
            }
        }

        /// <summary>
        /// Resolves BattleResult_id (key 5). It is kept apart from BattleSequenceResult, which has
        /// its own id and cache.
        /// </summary>
        [JsonIgnore]
        public UnityAsset BattleResult
        {
            get
            {
                if ((this._BattleResult == null) && !string.IsNullOrEmpty(this.BattleResult_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if (db != null)
                    {
                        this._BattleResult = db.GetUnityAssetById(this.BattleResult_id);
                    }
                }
                return this._BattleResult;
            }
        }

        /// <summary>
        /// Resolves BattleSequenceResult_id (key 6).
        /// </summary>
        [JsonIgnore]
        public UnityAsset BattleSequenceResult
        {
            get
            {
                if ((this._BattleSequenceResult == null) && !string.IsNullOrEmpty(this.BattleSequenceResult_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if (db != null)
                    {
                        this._BattleSequenceResult = db.GetUnityAssetById(this.BattleSequenceResult_id);
                    }
                }
                return this._BattleSequenceResult;
            }
        }

        /// <summary>
        /// Resolves CreateAllianceDialog_id (key 7).
        /// </summary>
        [JsonIgnore]
        public UnityAsset CreateAllianceDialog
        {
            get
            {
                if ((this._CreateAllianceDialog == null) && !string.IsNullOrEmpty(this.CreateAllianceDialog_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if (db != null)
                    {
                        this._CreateAllianceDialog = db.GetUnityAssetById(this.CreateAllianceDialog_id);
                    }
                }
                return this._CreateAllianceDialog;
            }
        }

        /// <summary>
        /// Resolves EmailAccessEntryDialog_id with the same null-until-found caching.
        /// </summary>
        [JsonIgnore]
        public UnityAsset EmailAccessEntryDialog
        {
            get
            {
                if ((this._EmailAccessEntryDialog == null) && !string.IsNullOrEmpty(this.EmailAccessEntryDialog_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if (db != null)
                    {
                        this._EmailAccessEntryDialog = db.GetUnityAssetById(this.EmailAccessEntryDialog_id);
                    }
                }
                return this._EmailAccessEntryDialog;
            }
        }

        /// <summary>
        /// Resolves EnterAccessCodeDialog_id (key 9).
        /// </summary>
        [JsonIgnore]
        public UnityAsset EnterAccessCodeDialog
        {
            get
            {
                if ((this._EnterAccessCodeDialog == null) && !string.IsNullOrEmpty(this.EnterAccessCodeDialog_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if (db != null)
                    {
                        this._EnterAccessCodeDialog = db.GetUnityAssetById(this.EnterAccessCodeDialog_id);
                    }
                }
                return this._EnterAccessCodeDialog;
            }
        }

        /// <summary>
        /// Resolves JoinAllianceDialog_id (key 10). WaitingJoinAllianceDialog is a separate entry
        /// with key 20.
        /// </summary>
        [JsonIgnore]
        public UnityAsset JoinAllianceDialog
        {
            get
            {
                if ((this._JoinAllianceDialog == null) && !string.IsNullOrEmpty(this.JoinAllianceDialog_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if (db != null)
                    {
                        this._JoinAllianceDialog = db.GetUnityAssetById(this.JoinAllianceDialog_id);
                    }
                }
                return this._JoinAllianceDialog;
            }
        }

        /// <summary>
        /// Resolves KingDefeatedDialog_id (key 11).
        /// </summary>
        [JsonIgnore]
        public UnityAsset KingDefeatedDialog
        {
            get
            {
                if ((this._KingDefeatedDialog == null) && !string.IsNullOrEmpty(this.KingDefeatedDialog_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if (db != null)
                    {
                        this._KingDefeatedDialog = db.GetUnityAssetById(this.KingDefeatedDialog_id);
                    }
                }
                return this._KingDefeatedDialog;
            }
        }

        /// <summary>
        /// Resolves LeagueLevelsDialog_id (key 12).
        /// </summary>
        [JsonIgnore]
        public UnityAsset LeagueLevelsDialog
        {
            get
            {
                if ((this._LeagueLevelsDialog == null) && !string.IsNullOrEmpty(this.LeagueLevelsDialog_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if (db != null)
                    {
                        this._LeagueLevelsDialog = db.GetUnityAssetById(this.LeagueLevelsDialog_id);
                    }
                }
                return this._LeagueLevelsDialog;
            }
        }

        /// <summary>
        /// Resolves MessageEntryDialog_id (key 13).
        /// </summary>
        [JsonIgnore]
        public UnityAsset MessageEntryDialog
        {
            get
            {
                if ((this._MessageEntryDialog == null) && !string.IsNullOrEmpty(this.MessageEntryDialog_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if (db != null)
                    {
                        this._MessageEntryDialog = db.GetUnityAssetById(this.MessageEntryDialog_id);
                    }
                }
                return this._MessageEntryDialog;
            }
        }

        /// <summary>
        /// Resolves NameYourVillageDialog_id (key 14), the last of the unbroken run of keys from 1.
        /// </summary>
        [JsonIgnore]
        public UnityAsset NameYourVillageDialog
        {
            get
            {
                if ((this._NameYourVillageDialog == null) && !string.IsNullOrEmpty(this.NameYourVillageDialog_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if (db != null)
                    {
                        this._NameYourVillageDialog = db.GetUnityAssetById(this.NameYourVillageDialog_id);
                    }
                }
                return this._NameYourVillageDialog;
            }
        }

        /// <summary>
        /// Resolves RecoveryCodeDialog_id, whose key 0x11 comes after the gap at 15 and 16.
        /// </summary>
        [JsonIgnore]
        public UnityAsset RecoveryCodeDialog
        {
            get
            {
                if ((this._RecoveryCodeDialog == null) && !string.IsNullOrEmpty(this.RecoveryCodeDialog_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if (db != null)
                    {
                        this._RecoveryCodeDialog = db.GetUnityAssetById(this.RecoveryCodeDialog_id);
                    }
                }
                return this._RecoveryCodeDialog;
            }
        }

        /// <summary>
        /// Resolves ShopDialog_id (key 0x13).
        /// </summary>
        [JsonIgnore]
        public UnityAsset ShopDialog
        {
            get
            {
                if ((this._ShopDialog == null) && !string.IsNullOrEmpty(this.ShopDialog_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if (db != null)
                    {
                        this._ShopDialog = db.GetUnityAssetById(this.ShopDialog_id);
                    }
                }
                return this._ShopDialog;
            }
        }

        /// <summary>
        /// Resolves WaitingJoinAllianceDialog_id (key 20).
        /// </summary>
        [JsonIgnore]
        public UnityAsset WaitingJoinAllianceDialog
        {
            get
            {
                if ((this._WaitingJoinAllianceDialog == null) && !string.IsNullOrEmpty(this.WaitingJoinAllianceDialog_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if (db != null)
                    {
                        this._WaitingJoinAllianceDialog = db.GetUnityAssetById(this.WaitingJoinAllianceDialog_id);
                    }
                }
                return this._WaitingJoinAllianceDialog;
            }
        }

        /// <summary>
        /// Resolves WarResultDialog_id (key 0x15).
        /// </summary>
        [JsonIgnore]
        public UnityAsset WarResultDialog
        {
            get
            {
                if ((this._WarResultDialog == null) && !string.IsNullOrEmpty(this.WarResultDialog_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if (db != null)
                    {
                        this._WarResultDialog = db.GetUnityAssetById(this.WarResultDialog_id);
                    }
                }
                return this._WarResultDialog;
            }
        }

        /// <summary>
        /// Called once for each key found in the input, and assigns only the matching id. If a key
        /// appears twice, the later string wins. Keys with no case, including 15, 16 and 18, go to
        /// Skip so the following fields can still be read.
        /// </summary>
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                // For example, key 1 in the stream replaces the constructor's string.Empty in
                // AlertToast_id with the string read. The AlertToast cache is left untouched.
                case 1:
                    this.AlertToast_id = _input.ReadString();
                    break;

                case 2:
                    this.AllianceLeaderboardDialog_id = _input.ReadString();
                    break;

                case 3:
                    this.AllianceRoleChangeDialog_id = _input.ReadString();
                    break;

                case 4:
                    this.BattleLogDialog_id = _input.ReadString();
                    break;

                case 5:
                    this.BattleResult_id = _input.ReadString();
                    break;

                case 6:
                    this.BattleSequenceResult_id = _input.ReadString();
                    break;

                case 7:
                    this.CreateAllianceDialog_id = _input.ReadString();
                    break;

                case 8:
                    this.EmailAccessEntryDialog_id = _input.ReadString();
                    break;

                case 9:
                    this.EnterAccessCodeDialog_id = _input.ReadString();
                    break;

                case 10:
                    this.JoinAllianceDialog_id = _input.ReadString();
                    break;

                case 11:
                    this.KingDefeatedDialog_id = _input.ReadString();
                    break;

                case 12:
                    this.LeagueLevelsDialog_id = _input.ReadString();
                    break;

                case 13:
                    this.MessageEntryDialog_id = _input.ReadString();
                    break;

                case 14:
                    this.NameYourVillageDialog_id = _input.ReadString();
                    break;

                // 0x11 is 17. It must match the key used for RecoveryCodeDialog_id in Write, or
                // the value is skipped on reading.
                case 0x11:
                    this.RecoveryCodeDialog_id = _input.ReadString();
                    break;

                // 0x13 is 19.
                case 0x13:
                    this.ShopDialog_id = _input.ReadString();
                    break;

                case 20:
                    this.WaitingJoinAllianceDialog_id = _input.ReadString();
                    break;

                // 0x15 is 21.
                case 0x15:
                    this.WarResultDialog_id = _input.ReadString();
                    break;

                // An unknown key is skipped rather than rejected, so data holding fields this
                // record does not know still loads.
                default:
                    _input.Skip();
                    break;
            }
        }

        /// <summary>
        /// Writes fields in ascending key order and only for non-empty ids. A null id and an empty
        /// id both write nothing, and reading back leaves string.Empty from the constructor, so
        /// null returns as empty.
        /// </summary>
        public override void Write(ProtoOutput _output)
        {
            // For example, with only ShopDialog_id set to "abc", every check but the one for key
            // 0x13 fails, and the output holds a single string field. Reading it back restores
            // "abc" and leaves the other seventeen ids empty.
            if (!string.IsNullOrEmpty(this.AlertToast_id))
            {
                _output.Write(1, this.AlertToast_id);
            }
            if (!string.IsNullOrEmpty(this.AllianceLeaderboardDialog_id))
            {
                _output.Write(2, this.AllianceLeaderboardDialog_id);
            }
            if (!string.IsNullOrEmpty(this.AllianceRoleChangeDialog_id))
            {
                _output.Write(3, this.AllianceRoleChangeDialog_id);
            }
            if (!string.IsNullOrEmpty(this.BattleLogDialog_id))
            {
                _output.Write(4, this.BattleLogDialog_id);
            }
            if (!string.IsNullOrEmpty(this.BattleResult_id))
            {
                _output.Write(5, this.BattleResult_id);
            }
            if (!string.IsNullOrEmpty(this.BattleSequenceResult_id))
            {
                _output.Write(6, this.BattleSequenceResult_id);
            }
            if (!string.IsNullOrEmpty(this.CreateAllianceDialog_id))
            {
                _output.Write(7, this.CreateAllianceDialog_id);
            }
            if (!string.IsNullOrEmpty(this.EmailAccessEntryDialog_id))
            {
                _output.Write(8, this.EmailAccessEntryDialog_id);
            }
            if (!string.IsNullOrEmpty(this.EnterAccessCodeDialog_id))
            {
                _output.Write(9, this.EnterAccessCodeDialog_id);
            }
            if (!string.IsNullOrEmpty(this.JoinAllianceDialog_id))
            {
                _output.Write(10, this.JoinAllianceDialog_id);
            }
            if (!string.IsNullOrEmpty(this.KingDefeatedDialog_id))
            {
                _output.Write(11, this.KingDefeatedDialog_id);
            }
            if (!string.IsNullOrEmpty(this.LeagueLevelsDialog_id))
            {
                _output.Write(12, this.LeagueLevelsDialog_id);
            }
            if (!string.IsNullOrEmpty(this.MessageEntryDialog_id))
            {
                _output.Write(13, this.MessageEntryDialog_id);
            }
            if (!string.IsNullOrEmpty(this.NameYourVillageDialog_id))
            {
                _output.Write(14, this.NameYourVillageDialog_id);
            }
            // The written key jumps from 14 to 0x11 here, matching ReadKey.
            if (!string.IsNullOrEmpty(this.RecoveryCodeDialog_id))
            {
                _output.Write(0x11, this.RecoveryCodeDialog_id);
            }
            if (!string.IsNullOrEmpty(this.ShopDialog_id))
            {
                // Key 0x13 (19), skipping 18.
                _output.Write(0x13, this.ShopDialog_id);
            }
            if (!string.IsNullOrEmpty(this.WaitingJoinAllianceDialog_id))
            {
                _output.Write(20, this.WaitingJoinAllianceDialog_id);
            }
            if (!string.IsNullOrEmpty(this.WarResultDialog_id))
            {
                // Key 0x15 (21), the last field written.
                _output.Write(0x15, this.WarResultDialog_id);
            }
        }
    }
}
