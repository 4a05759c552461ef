/*
 * Concrete requirements for titans, statues, player stats, buildings and switches. Each one adds
 * its own fields to the base id and extensions. The five share one scheme: on write, the base
 * fields go first, and then the object writes itself as a nested block under its own tag. A
 * private _wbase flag switches Write and ReadKey to the subclass field numbers while that block is
 * handled. Inside the block, low keys such as 1 and 2 are subclass fields; outside it they are
 * base fields, so the flag must be set exactly around each nested call. Ids resolve lazily through
 * the GameConfig from GetDb and are cached.
 */
using com.torvinex.wolf.client;
using JsonFx.Json;
using raksha;
using System;
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
    /// <summary>Requirement subclass</summary>
    public class TitanRequirement : RequirementTemplate
    {

        /// <summary>Target Titan</summary>
        [DefaultValue("")]
        public String titan_id = string.Empty;
        /// <summary>
        /// Cached titan, looked up once titan_id is non-empty and a GameConfig is reachable. Later
        /// changes to titan_id do not clear it.
        /// </summary>
        private TitanTemplate _titan;
        [JsonIgnore()]
        public TitanTemplate titan {
            get {
                if (_titan == null && !string.IsNullOrEmpty(titan_id)) {
                    GameConfig _db = GetDb<GameConfig> ();
                    if (_db != null) {_titan = _db.GetTitanById (titan_id);}
                }
                return _titan;
            }
        }

        /// <summary>Target level of titan for it to be counted as valid.</summary>
        [DefaultValue(1)]
        public System.UInt32 minLevel = 1;

        /// <summary>The required quantity of the given titan at the level specified</summary>
        [DefaultValue(0u)]
        public System.UInt32 minTitanCount;
        public TitanRequirement() {
            
        }
        
        public TitanRequirement(RakshaRoot root) : base(root) {       
            
        }
        
        /// <summary>
        /// True only while this object's tag-20 block is being read or written. It lets the same
        /// ReadKey and Write serve both the outer message and the nested block.
        /// </summary>
        bool _wbase;
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            // Inside the block, key 1 means titan_id rather than the base id, and keys with no
            // match fall back to the base handling.
            if (_wbase) {
                switch (_key)
                {
                    case 1:
                        titan_id = _input.ReadString ();
                        break;
                    case 2:
                        minLevel = _input.ReadUint ();
                        break;
                    case 3:
                        minTitanCount = _input.ReadUint ();
                        break;
                    default:
                        base.ReadKey (_key, _input);
                        break;
                }
            } else if (_key == 20) {
                // Setting the flag before the nested read sends the block's keys into the subclass
                // switch above. Clearing it afterwards restores base numbering for the rest of the
                // message.
                _wbase = true;
                _input.ReadObject (this);
                _wbase = false;
            } else {
                // Outside the block, the id, the extensions and other tags go to the base ReadKey.
                base.ReadKey (_key, _input);
            }
        }

        public override void Write (ProtoOutput _output)
        {
            // Example output: id at key 1, extensions at key 2, then a key-20 block holding
            // titan_id at 1, minLevel at 2 only if it is not 1, and minTitanCount at 3 only if it
            // is not 0.
            if (!_wbase) {
                base.Write (_output);
                _wbase = true;
                // Writing this object as the nested value re-enters Write with the flag set, which
                // emits the else branch. Clearing the flag afterwards keeps the next top-level
                // Write on the base path.
                _output.Write (20, this);
                _wbase = false;
            } else {
                if (!string.IsNullOrEmpty (titan_id))
                    _output.Write (1, titan_id);
                if (minLevel != 1)
                    _output.Write (2, minLevel);
                if (minTitanCount != 0)
                    _output.Write (3, minTitanCount);
            }
        }

    }

    /// <summary>Subclass of RequirementTemplate that handles Statues</summary>
    public class StatueRequirement : RequirementTemplate
    {

        /// <summary>Target Statue</summary>
        [DefaultValue("")]
        public String statue_id = string.Empty;
        /// <summary>
        /// Cached statue, resolved through GetStatueById on the first access with a non-empty
        /// statue_id.
        /// </summary>
        private Statue _statue;
        [JsonIgnore()]
        public Statue statue {
            get {
                if (_statue == null && !string.IsNullOrEmpty(statue_id)) {
                    GameConfig _db = GetDb<GameConfig> ();
                    if (_db != null) {_statue = _db.GetStatueById (statue_id);}
                }
                return _statue;
            }
        }

        /// <summary>the number of this statue required by this requirement</summary>
        [DefaultValue(1)]
        public System.Int32 amount = 1;
        public StatueRequirement() {
            
        }
        
        public StatueRequirement(RakshaRoot root) : base(root) {       
            
        }
        
        /// <summary>
        /// Each subclass has its own flag; this one scopes key numbering to the tag-36 block.
        /// </summary>
        bool _wbase;
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if (_wbase) {
                switch (_key)
                {
                    case 1:
                        statue_id = _input.ReadString ();
                        break;
                    case 2:
                        // amount is a signed Int32 read with ReadIntZ here and written with WriteZ
                        // below, so the two calls must stay paired.
                        amount = _input.ReadIntZ ();
                        break;
                    default:
                        base.ReadKey (_key, _input);
                        break;
                }
            } else if (_key == 36) {
                _wbase = true;
                _input.ReadObject (this);
                _wbase = false;
            } else {
                base.ReadKey (_key, _input);
            }
        }

        public override void Write (ProtoOutput _output)
        {
            if (!_wbase) {
                base.Write (_output);
                _wbase = true;
                _output.Write (36, this);
                _wbase = false;
            } else {
                if (!string.IsNullOrEmpty (statue_id))
                    _output.Write (1, statue_id);
                // Only the default of 1 is omitted, so an amount of 0 or a negative amount is
                // still written.
                if (amount != 1)
                    _output.WriteZ (2, amount);
            }
        }

    }

    /// <summary>Subclass of RequirementTemplate which handles player stats</summary>
    public class StatRequirement : RequirementTemplate
    {

        /// <summary>Player stat</summary>
        [DefaultValue("")]
        public String stat_id = string.Empty;
        /// <summary>
        /// Cached player stat, looked up through GetPlayerStatById once stat_id is non-empty.
        /// </summary>
        private PlayerStat _stat;
        [JsonIgnore()]
        public PlayerStat stat {
            get {
                if (_stat == null && !string.IsNullOrEmpty(stat_id)) {
                    GameConfig _db = GetDb<GameConfig> ();
                    if (_db != null) {_stat = _db.GetPlayerStatById (stat_id);}
                }
                return _stat;
            }
        }

        /// <summary>Required value of this stat</summary>
        [DefaultValue(0u)]
        public System.UInt32 value;
        public StatRequirement() {
            
        }
        
        public StatRequirement(RakshaRoot root) : base(root) {       
            
        }
        
        bool _wbase;
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if (_wbase) {
                switch (_key)
                {
                    case 1:
                        stat_id = _input.ReadString ();
                        break;
                    case 2:
                        // The required value is unsigned, so it cannot be negative. Its default of
                        // 0 is omitted on write.
                        value = _input.ReadUint ();
                        break;
                    default:
                        base.ReadKey (_key, _input);
                        break;
                }
            } else if (_key == 21) {
                _wbase = true;
                _input.ReadObject (this);
                _wbase = false;
            } else {
                base.ReadKey (_key, _input);
            }
        }

        public override void Write (ProtoOutput _output)
        {
            if (!_wbase) {
                base.Write (_output);
                _wbase = true;
                _output.Write (21, this);
                _wbase = false;
            } else {
                if (!string.IsNullOrEmpty (stat_id))
                    _output.Write (1, stat_id);
                if (value != 0)
                    _output.Write (2, value);
            }
        }

    }

    /// <summary>Subclass of RequirementTemplate which validates state of Buildings</summary>
    public class BuildingRequirement : RequirementTemplate
    {

        /// <summary>Identifies the building, if any</summary>
        [DefaultValue((String) null)]
        public BuildingSelector selector;

        /// <summary>The number of buildings which match this requirement's criteria</summary>
        [DefaultValue((String) null)]
        public IntRange quantityRequired;

        /// <summary>If <code>true</code>, then the building must be on the main canvas grid</summary>
        [DefaultValue(false)]
        public System.Boolean onCanvas;
        public BuildingRequirement() {
            
        }
        
        public BuildingRequirement(RakshaRoot root) : base(root) {       
            
        }
        
        bool _wbase;
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if (_wbase) {
                switch (_key)
                {
                    case 1:
                        // The selector and the range are nested objects cast from ReadObject. When
                        // their keys are absent, they stay null.
                        selector = (BuildingSelector) _input.ReadObject (typeof (BuildingSelector));
                        break;
                    case 2:
                        quantityRequired = (IntRange) _input.ReadObject (typeof (IntRange));
                        break;
                    case 3:
                        onCanvas = _input.ReadBool ();
                        break;
                    default:
                        base.ReadKey (_key, _input);
                        break;
                }
            } else if (_key == 12) {
                _wbase = true;
                _input.ReadObject (this);
                _wbase = false;
            } else {
                base.ReadKey (_key, _input);
            }
        }

        public override void Write (ProtoOutput _output)
        {
            if (!_wbase) {
                base.Write (_output);
                _wbase = true;
                _output.Write (12, this);
                _wbase = false;
            } else {
                // The selector and the range are written only when set, so a requirement without
                // them produces an empty block.
                if (selector != null)
                    _output.Write (1, selector);
                if (quantityRequired != null)
                    _output.Write (2, quantityRequired);
                // Only true is written, because false is the default and needs no key.
                if (onCanvas)
                    _output.Write (3, onCanvas);
            }
        }

    }

    /// <summary>Subtype of RequirementTemplate for handling values in Switches </summary>
    public class SwitchRequirement : RequirementTemplate
    {

        /// <summary>Switch which is being tested</summary>
        [DefaultValue("")]
        public String switchId_id = string.Empty;
        private PlayerSwitch _switchId;
        [JsonIgnore()]
        public PlayerSwitch switchId {
            get {
                // Cached switch, filled through GetPlayerSwitcheById on the first access with a
                // non-empty switchId_id.
                if (_switchId == null && !string.IsNullOrEmpty(switchId_id)) {
                    GameConfig _db = GetDb<GameConfig> ();
                    if (_db != null) {_switchId = _db.GetPlayerSwitcheById (switchId_id);}
                }
                return _switchId;
            }
        }

        /// <summary>Test value of the switch</summary>
        [DefaultValue(true)]
        public System.Boolean value = true;
        public SwitchRequirement() {
            
        }
        
        public SwitchRequirement(RakshaRoot root) : base(root) {       
            
        }
        
        bool _wbase;
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if (_wbase) {
                switch (_key)
                {
                    case 1:
                        switchId_id = _input.ReadString ();
                        break;
                    case 2:
                        value = _input.ReadBool ();
                        break;
                    default:
                        base.ReadKey (_key, _input);
                        break;
                }
            } else if (_key == 10) {
                // Tag 10 opens the switch block. Its inner key 2 is the boolean value, not the
                // base extensions.
                _wbase = true;
                _input.ReadObject (this);
                _wbase = false;
            } else {
                base.ReadKey (_key, _input);
            }
        }

        public override void Write (ProtoOutput _output)
        {
            if (!_wbase) {
                base.Write (_output);
                _wbase = true;
                _output.Write (10, this);
                _wbase = false;
            } else {
                if (!string.IsNullOrEmpty (switchId_id))
                    _output.Write (1, switchId_id);
                // value defaults to true, so only false is written, and a block without key 2
                // reads back as true.
                if (!value)
                    _output.Write (2, value);
            }
        }

    }
}
