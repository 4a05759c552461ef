/*
 * Defines a relic category: troop effects, an amount per column, a linked alliance project, a
 * league contest, a troop spawn override asset, a registration requirement, a fee, donation
 * amounts, bidding periods and league rewards. Id fields are resolved on demand through the
 * GameConfig from GetDb and cached in private fields. Resource, reward and period arrays are
 * stored as read objects. ReadKey maps keys 1, 2, 4 to 6 and 9 to 16 to fields and skips every
 * other key, including 3, 7 and 8, which nothing here reads or writes. Write uses the same
 * numbering and always writes the troop effect ids and the donation percentages.
 */
using com.torvinex.wolf.client;
using JsonFx.Json;
using raksha;
using System;
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
    /// <summary>Config that defines that specifics of the RelicData class</summary>
    public class RelicTypeData : RakshaItem
    {

        /// <summary>Unique identifier for this item</summary>
        [DefaultValue("")]
        public String id = string.Empty;

        public String[] troopEffects_id = {};
        /// <summary>
        /// Cached effect list. The getter only checks this field for null, so an empty
        /// troopEffects_id array is still looked up, and a null result from GetEffectsList is
        /// retried on each access.
        /// </summary>
        private EffectTemplate[] _troopEffects;
        [JsonIgnore()]
        public EffectTemplate[] troopEffects {
            get {
                if (_troopEffects == null  ) {
                    GameConfig _db = GetDb<GameConfig> ();
                    if (_db != null) {_troopEffects = _db.GetEffectsList (troopEffects_id);}
                }
                return _troopEffects;
            }
        }

        /// <summary>
        /// The default of 1 is repeated in Write, which omits key 4 only when the value is exactly
        /// 1. A value of 0 is written.
        /// </summary>
        [DefaultValue(1)]
        public System.UInt32 amountPerColumn = 1;

        [DefaultValue("")]
        public String allianceProject_id = string.Empty;
        private AllianceProjectTemplate _allianceProject;
        [JsonIgnore()]
        public AllianceProjectTemplate allianceProject {
            get {
                if (_allianceProject == null && !string.IsNullOrEmpty(allianceProject_id)) {
                    GameConfig _db = GetDb<GameConfig> ();
                    if (_db != null) {_allianceProject = _db.GetAllianceProjectById (allianceProject_id);}
                }
                return _allianceProject;
            }
        }

        /// <summary>Used in the UI to determine the display order of relic categories</summary>
        [DefaultValue(0)]
        public System.UInt32 sortOrder;

        /// <summary>Resource amount spent when submitting the quantity of a resource as a bid for a relic war</summary>
        [DefaultValue((String) null)]
        public Resource registrationFee;

        /// <summary>
        /// Resources read from key 10 as one array. Write sends it whenever it is not null, even if
        /// it is empty.
        /// </summary>
        public Resource[] donationAmount = {};

        /// <summary>Period over which an alliance can put a bid on a relic war</summary>
        public EnvironmentSeconds[] biddingPeriodSeconds = {};

        [DefaultValue("")]
        public String leagueContest_id = string.Empty;
        private ContestTemplate _leagueContest;
        [JsonIgnore()]
        public ContestTemplate leagueContest {
            get {
                if (_leagueContest == null && !string.IsNullOrEmpty(leagueContest_id)) {
                    GameConfig _db = GetDb<GameConfig> ();
                    if (_db != null) {_leagueContest = _db.GetContestById (leagueContest_id);}
                }
                return _leagueContest;
            }
        }

        [DefaultValue("")]
        public String troopSpawnOverride_id = string.Empty;
        private UnityAsset _troopSpawnOverride;
        [JsonIgnore()]
        public UnityAsset troopSpawnOverride {
            get {
                if (_troopSpawnOverride == null && !string.IsNullOrEmpty(troopSpawnOverride_id)) {
                    GameConfig _db = GetDb<GameConfig> ();
                    if (_db != null) {_troopSpawnOverride = _db.GetUnityAssetById (troopSpawnOverride_id);}
                }
                return _troopSpawnOverride;
            }
        }

        /// <summary>
        /// Read at key 14 with BaseReward.ReadAndCreate passed as the element factory. Each element
        /// is created by that method rather than by the plain typeof path used for the other
        /// arrays.
        /// </summary>
        public BaseReward[] leagueRewards = {};

        /// <summary>
        /// Signed integers read with ReadInts from key 15. Like troopEffects_id, this array is
        /// written on every call.
        /// </summary>
        public System.Int32[] donationPercentageRewards = {};

        /// <summary>Requirements that must be met in order to register with this category of relic war</summary>
        [DefaultValue("")]
        public String registrationRequirements_id = string.Empty;
        /// <summary>
        /// Registration requirement cache. It is resolved through GetRequirementById only when the
        /// id is non-empty and a GameConfig is found.
        /// </summary>
        private RequirementTemplate _registrationRequirements;
        [JsonIgnore()]
        public RequirementTemplate registrationRequirements {
            get {
                if (_registrationRequirements == null && !string.IsNullOrEmpty(registrationRequirements_id)) {
                    GameConfig _db = GetDb<GameConfig> ();
                    if (_db != null) {_registrationRequirements = _db.GetRequirementById (registrationRequirements_id);}
                }
                return _registrationRequirements;
            }
        }
        public RelicTypeData() {
            
        }
        
        public RelicTypeData(RakshaRoot root) : base(root) {       
            
        }
        
        /// <summary>
        /// The key numbers are fixed by the stream format. Keys 3, 7 and 8 have no case here and
        /// fall to Skip, so renumbering a field would put existing data into the wrong field.
        /// </summary>
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1:
                    id = _input.ReadString ();
                    break;
                case 2:
                    troopEffects_id = _input.ReadStrings ();
                    break;
                case 4:
                    amountPerColumn = _input.ReadUint ();
                    break;
                case 5:
                    allianceProject_id = _input.ReadString ();
                    break;
                case 6:
                    sortOrder = _input.ReadUint ();
                    break;
                case 9:
                    // A single nested Resource cast from ReadObject. When key 9 is absent, the
                    // field keeps its null default.
                    registrationFee = (Resource) _input.ReadObject (typeof (Resource));
                    break;
                case 10:
                    donationAmount = (Resource[]) _input.ReadObjects (typeof (Resource));
                    break;
                case 11:
                    biddingPeriodSeconds = (EnvironmentSeconds[]) _input.ReadObjects (typeof (EnvironmentSeconds));
                    break;
                case 12:
                    leagueContest_id = _input.ReadString ();
                    break;
                case 13:
                    troopSpawnOverride_id = _input.ReadString ();
                    break;
                case 14:
                    // The factory overload differs from the typeof-only calls on keys 10 and 11.
                    // Changing it would change how reward elements are constructed.
                    leagueRewards = (BaseReward[]) _input.ReadObjects (typeof (BaseReward), BaseReward.ReadAndCreate);
                    break;
                case 15:
                    donationPercentageRewards = _input.ReadInts ();
                    break;
                case 16:
                    registrationRequirements_id = _input.ReadString ();
                    break;
                default:
                    _input.Skip ();
                    break;
            }
        }

        public override void Write (ProtoOutput _output)
        {
            if (!string.IsNullOrEmpty (id))
                _output.Write (1, id);
            // Written unconditionally, so key 2 appears even for an empty effect list.
            _output.Write (2, troopEffects_id);
            if (amountPerColumn != 1)
                _output.Write (4, amountPerColumn);
            if (!string.IsNullOrEmpty (allianceProject_id))
                _output.Write (5, allianceProject_id);
            if (sortOrder != 0)
                _output.Write (6, sortOrder);
            // registrationFee defaults to null, so key 9 is written only for a fee that has been
            // set.
            if (registrationFee != null)
                _output.Write (9, registrationFee);
            if (donationAmount != null)
                _output.Write (10, donationAmount);
            if (biddingPeriodSeconds != null)
                _output.Write (11, biddingPeriodSeconds);
            if (!string.IsNullOrEmpty (leagueContest_id))
                _output.Write (12, leagueContest_id);
            if (!string.IsNullOrEmpty (troopSpawnOverride_id))
                _output.Write (13, troopSpawnOverride_id);
            if (leagueRewards != null)
                _output.Write (14, leagueRewards);
            // Key 15 is written on every call, matching how troopEffects_id is handled at key 2.
            _output.Write (15, donationPercentageRewards);
            if (!string.IsNullOrEmpty (registrationRequirements_id))
                _output.Write (16, registrationRequirements_id);
        }

    }
}
