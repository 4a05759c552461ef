/*
 * Base of the perk types: it holds an id and a requirement id and picks which subclass to build
 * when a perk is read. ReadAndCreate looks ahead in the stream for the marker key of
 * ValueModifierPerk (3), TitanValueModifierPerk (4) or TroopModifierPerk (5), then rewinds and
 * reads the whole object into that type, falling back to a plain PerkTemplate. ValueModifierPerk
 * and TroopModifierPerk write the base keys 1 and 2 first and then their own fields nested under
 * their marker key.
 */
namespace com.torvinex.wolf.config {
    using UnityEngine;
    using raksha;
    using System.ComponentModel;

    public class PerkTemplate : RakshaItem, DerivedRakshaItem {
        [System.ComponentModel.DefaultValueAttribute("")]
        public string id = string.Empty;
        private RequirementTemplate _requirement;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string requirement_id = string.Empty;

        public PerkTemplate() {
        }

        public PerkTemplate(RakshaRoot root) : base(root) {
        }

        [JsonFx.Json.JsonIgnore]
        public RequirementTemplate requirement {
            get {
                if (((_requirement == null) && !string.IsNullOrEmpty(this.requirement_id))) {
                    GameConfig config = this.GetDb<GameConfig>();
                    if ((config != null)) {
                        _requirement = config.GetRequirementById(this.requirement_id);
                    }
                }
                return _requirement;
            }
        }

        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
                case 1:
                    this.id = _input.ReadString();
                    break;
                case 2:
                    this.requirement_id = _input.ReadString();
                    break;
                // Keys 3 to 5 are the subclass markers, and at this level each one passes this
                // same object to ReadObject for the nested block.
                case 3:
                    _input.ReadObject(this);
                    break;
                case 4:
                    _input.ReadObject(this);
                    break;
                case 5:
                    _input.ReadObject(this);
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }

        /// <summary>
        /// Builds the matching perk type from a stream positioned at a perk's fields. The
        /// checkpoint taken first lets the scan read ahead and then start over.
        /// </summary>
        public static PerkTemplate ReadAndCreate(ProtoInput _input) {
            ProtoInput.CheckpointItem checkPoint = _input.StartCheckPoint();
            PerkTemplate perk = null;
            // Scans field headers and skips each non-marker field. For example, a stream with keys
            // 1, 2 and 5 skips 1 and 2 and stops at 5 with a TroopModifierPerk.
            while ((perk == null)) {
                int key = _input.ReadFieldHeader();
                // A header of 0 stops the scan with no marker found.
                if ((key == 0)) {
                    break;
                }
                switch (key) {
                    case 3:
                        perk = new ValueModifierPerk();
                        break;
                    case 4:
                        perk = new TitanValueModifierPerk();
                        break;
                    case 5:
                        perk = new TroopModifierPerk();
                        break;
                    default:
                        _input.Skip();
                        break;
                }
            }
            // With no marker key, for example when only keys 1 and 2 are present, a plain
            // PerkTemplate is built.
            if ((perk == null)) {
                perk = new PerkTemplate();
            }
            // Rewinding is required because the scan has already consumed the fields before the
            // marker. Without it, id and requirement_id would be missing from the created perk.
            _input.RestoreCheckpoint(checkPoint);
            _input.ReadObject(perk);
            return perk;
        }

        /// <summary>
        /// Writes only the shared keys 1 and 2; the subclasses shown here call this before adding
        /// their nested block.
        /// </summary>
        public override void Write(ProtoOutput _output) {
            if (!string.IsNullOrEmpty(this.id)) {
                _output.Write(1, this.id);
            }
            if (!string.IsNullOrEmpty(this.requirement_id)) {
                _output.Write(2, this.requirement_id);
            }
        }
    }
}
