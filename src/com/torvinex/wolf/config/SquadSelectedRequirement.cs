/*
 * Holds a requirement on the selected squads: how many there are, their troop type id, their size
 * range, and whether all must be filled. It is nested under key 23 after the base requirement's
 * fields, using the same _wbase switch as the other requirement types here. The troopType property
 * resolves troopType_id to an UpgradePath through GameConfig on first access and caches it. Inside
 * the block, keys 1 to 4 map to the four fields.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config {
    public class SquadSelectedRequirement : RequirementTemplate {
        [DefaultValueAttribute(null)]
        public IntRange numberOfSquads;
        [DefaultValueAttribute("")]
        public string troopType_id = string.Empty;
        [DefaultValueAttribute(null)]
        public IntRange squadSize;
        [DefaultValueAttribute(false)]
        public bool requireAllSquadsFilled;
        
        /// <summary>
        /// Caches the resolved UpgradePath. It is separate from the _wbase flag and is never
        /// serialized.
        /// </summary>
        private UpgradePath _troopType;
        
        /// <summary>
        /// True only while this object's key 23 block is being read or written. It makes keys 1 to
        /// 4 mean this class's fields rather than the base requirement's fields.
        /// </summary>
        private bool _wbase;
        
        [JsonIgnore]
        public UpgradePath troopType {
            // An empty troopType_id or a missing GameConfig returns null without caching. Once
            // resolved, the path is kept even if troopType_id changes later.
            get {
                if ((this._troopType == null)) {
                    if ((string.IsNullOrEmpty(this.troopType_id) == false)) {
                        GameConfig __db = this.GetDb<GameConfig>();
                        if (__db != null) {
                            this._troopType = __db.GetUpgradePathById(this.troopType_id);
                        }
                    }
                }
                return this._troopType;
            }
        }
        
        public SquadSelectedRequirement() {
        }
        
        public SquadSelectedRequirement(RakshaRoot root) : 
                base(root) {
        }
        
        protected override void ReadKey(int _key, ProtoInput _input) {
            if (this._wbase) {
                switch (_key) {
                    case 1: {
                        // numberOfSquads and squadSize are each read as a nested IntRange object,
                        // with their own keys inside.
                        this.numberOfSquads = ((IntRange)(_input.ReadObject(typeof(IntRange))));
                        break;
                    }
                    case 2: {
                        this.troopType_id = _input.ReadString();
                        break;
                    }
                    case 3: {
                        this.squadSize = ((IntRange)(_input.ReadObject(typeof(IntRange))));
                        break;
                    }
                    case 4: {
                        this.requireAllSquadsFilled = _input.ReadBool();
                        break;
                    }
                    default: {
                        base.ReadKey(_key, _input);
                        break;
                    }
                }
                return;
            }
            // Key 23 opens the nested block. The flag is cleared after ReadObject returns, so
            // later outer keys go back to the base class.
            if ((_key == 23)) {
                this._wbase = true;
                _input.ReadObject(this);
                this._wbase = false;
            }
            else {
                base.ReadKey(_key, _input);
            }
        }
        
        public override void Write(ProtoOutput _output) {
            if ((this._wbase == false)) {
                base.Write(_output);
                this._wbase = true;
                _output.Write(23U, this);
                this._wbase = false;
            }
            else {
                // Null ranges, an empty troop id and a false flag are all left out, so an unset
                // requirement writes an empty key 23 block after the base fields.
                if ((this.numberOfSquads != null)) {
                    _output.Write(1U, this.numberOfSquads);
                }
                if ((string.IsNullOrEmpty(this.troopType_id) == false)) {
                    _output.Write(2U, this.troopType_id);
                }
                if ((this.squadSize != null)) {
                    _output.Write(3U, this.squadSize);
                }
                if ((this.requireAllSquadsFilled != false)) {
                    _output.Write(4U, this.requireAllSquadsFilled);
                }
            }
        }
    }
}
