/*
 * Base requirement that carries an id and name-value extensions, and builds the right subclass
 * from a serialised stream. Each subclass is tagged by one field number between 4 and 40, and the
 * nested block under that tag holds the subclass's own fields. ReadAndCreate looks ahead for the
 * first tag, creates the matching type, rewinds to a checkpoint and reads the whole message into
 * the new object. ReadKey here handles keys 1 and 2, reads any tag block back into this same
 * object, and skips other keys. Write emits only the base fields; subclasses add their tagged
 * block after them.
 */
using com.torvinex.wolf.client;
using JsonFx.Json;
using raksha;
using System;
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
    /// <summary>Base requirement</summary>
    public class RequirementTemplate : RakshaItem, DerivedRakshaItem
    {

        /// <summary>Unique identifier for this item</summary>
        [DefaultValue("")]
        public String id = string.Empty;

        /// <summary>name-value pairs for additional requirement data</summary>
        public StringKeyStringValuePair[] extensions = {};
        /// <summary>
        /// Parameterless constructor. ReadAndCreate uses it for the fallback case where the stream
        /// holds no subclass tag.
        /// </summary>
        public RequirementTemplate() {
            
        }
        
        public RequirementTemplate(RakshaRoot root) : base(root) {       
            
        }
        
        /// <summary>
        /// Handles the keys a subclass gives no meaning of its own. Subclasses call this method for
        /// the keys they do not own.
        /// </summary>
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                // The id is read at key 1 in the outer message. Inside a subclass block, key 1
                // belongs to the subclass instead.
                case 1:
                    id = _input.ReadString ();
                    break;
                case 2:
                    // Extensions arrive as one array at key 2, cast from ReadObjects, and replace
                    // any earlier value.
                    extensions = (StringKeyStringValuePair[]) _input.ReadObjects (typeof (StringKeyStringValuePair));
                    break;
                // For keys 4 to 40, the nested block is read into this same object, so its inner
                // fields are passed back through ReadKey instead of being skipped.
                case 4:
                    _input.ReadObject (this);
                    break;
                case 5:
                    _input.ReadObject (this);
                    break;
                case 6:
                    _input.ReadObject (this);
                    break;
                case 7:
                    _input.ReadObject (this);
                    break;
                case 8:
                    _input.ReadObject (this);
                    break;
                case 9:
                    _input.ReadObject (this);
                    break;
                case 10:
                    _input.ReadObject (this);
                    break;
                case 11:
                    _input.ReadObject (this);
                    break;
                case 12:
                    _input.ReadObject (this);
                    break;
                case 13:
                    _input.ReadObject (this);
                    break;
                case 14:
                    _input.ReadObject (this);
                    break;
                case 15:
                    _input.ReadObject (this);
                    break;
                case 16:
                    _input.ReadObject (this);
                    break;
                case 17:
                    _input.ReadObject (this);
                    break;
                case 18:
                    _input.ReadObject (this);
                    break;
                case 19:
                    _input.ReadObject (this);
                    break;
                case 20:
                    _input.ReadObject (this);
                    break;
                case 21:
                    _input.ReadObject (this);
                    break;
                case 22:
                    _input.ReadObject (this);
                    break;
                case 23:
                    _input.ReadObject (this);
                    break;
                case 24:
                    _input.ReadObject (this);
                    break;
                case 25:
                    _input.ReadObject (this);
                    break;
                case 26:
                    _input.ReadObject (this);
                    break;
                case 27:
                    _input.ReadObject (this);
                    break;
                case 28:
                    _input.ReadObject (this);
                    break;
                case 29:
                    _input.ReadObject (this);
                    break;
                case 30:
                    _input.ReadObject (this);
                    break;
                case 31:
                    _input.ReadObject (this);
                    break;
                case 32:
                    _input.ReadObject (this);
                    break;
                case 33:
                    _input.ReadObject (this);
                    break;
                case 34:
                    _input.ReadObject (this);
                    break;
                case 35:
                    _input.ReadObject (this);
                    break;
                case 36:
                    _input.ReadObject (this);
                    break;
                case 37:
                    _input.ReadObject (this);
                    break;
                case 38:
                    _input.ReadObject (this);
                    break;
                case 39:
                    _input.ReadObject (this);
                    break;
                case 40:
                    _input.ReadObject (this);
                    break;
                // Keys above 40 and key 3 have no case and are skipped, so newer fields do not
                // stop parsing.
                default:
                    _input.Skip ();
                    break;
            }
        }

        /// <summary>
        /// Builds a requirement when the subclass is unknown until a tag field is seen. The caller
        /// gets back an object of the matching type with the whole message read into it.
        /// </summary>
        public static RequirementTemplate ReadAndCreate (ProtoInput _input)
        {
            // The checkpoint marks the start of the message so that the message can be read again
            // once the type is known.
            ProtoInput.CheckpointItem _checkpoint = _input.StartCheckPoint ();
            RequirementTemplate _requirement = null;
            // Scans headers until a subclass tag is found, skipping non-tag fields so the scan can
            // continue. Example: a message with key 1 and then key 21 skips key 1, stops at 21 and
            // creates a StatRequirement.
            while (_requirement == null) {
                int _fieldNumber = _input.ReadFieldHeader ();
                // A field number of 0 is treated as the end of the fields, and it stops the scan
                // without choosing a type.
                if (_fieldNumber == 0)
                    break;
                // When a tag matches, its body is not consumed; the rewind below makes that
                // unnecessary.
                switch (_fieldNumber) {
                    // These numbers must equal the keys each subclass checks in ReadKey and writes
                    // in Write, for example 20 for TitanRequirement, 36 for StatueRequirement and
                    // 12 for BuildingRequirement.
                    case 4:
                        _requirement = new CastleLevelRequirement ();
                        break;
                    case 5:
                        _requirement = new ResourceRequirement ();
                        break;
                    case 6:
                        _requirement = new RequirementCombinator ();
                        break;
                    case 7:
                        _requirement = new AllianceRoleRequirement ();
                        break;
                    case 8:
                        _requirement = new AllianceProjectRequirement ();
                        break;
                    case 9:
                        _requirement = new AllianceLevelRequirement ();
                        break;
                    case 10:
                        _requirement = new SwitchRequirement ();
                        break;
                    case 11:
                        _requirement = new ContextRequirement ();
                        break;
                    case 12:
                        _requirement = new BuildingRequirement ();
                        break;
                    case 13:
                        _requirement = new WorldVariableRequirement ();
                        break;
                    case 14:
                        _requirement = new ProfileRequirement ();
                        break;
                    case 15:
                        _requirement = new AllianceMembersRequirement ();
                        break;
                    case 16:
                        _requirement = new ContestRequirement ();
                        break;
                    case 17:
                        _requirement = new ManaRequirement ();
                        break;
                    case 18:
                        _requirement = new AllianceLeagueLevelRequirement ();
                        break;
                    case 19:
                        _requirement = new PlayerLeagueLevelRequirement ();
                        break;
                    case 20:
                        _requirement = new TitanRequirement ();
                        break;
                    case 21:
                        _requirement = new StatRequirement ();
                        break;
                    case 22:
                        _requirement = new FreeBuilderRequirement ();
                        break;
                    case 23:
                        _requirement = new SquadSelectedRequirement ();
                        break;
                    case 24:
                        _requirement = new TutorialGroupRequirement ();
                        break;
                    case 25:
                        _requirement = new GlobalRequirement ();
                        break;
                    case 26:
                        _requirement = new TitanSelectedRequirement ();
                        break;
                    case 27:
                        _requirement = new MaterialRequirement ();
                        break;
                    case 28:
                        _requirement = new PerkModifierRequirement ();
                        break;
                    case 29:
                        _requirement = new QuestStateRequirement ();
                        break;
                    case 30:
                        _requirement = new BattleBoostRequirement ();
                        break;
                    case 31:
                        _requirement = new BattleInactiveRequirement ();
                        break;
                    case 32:
                        _requirement = new DateTimeRequirement ();
                        break;
                    case 33:
                        _requirement = new TitanElementRequirement ();
                        break;
                    case 34:
                        _requirement = new DevicePlatformRequirement ();
                        break;
                    case 35:
                        _requirement = new StatByTimeRequirement ();
                        break;
                    case 36:
                        _requirement = new StatueRequirement ();
                        break;
                    case 37:
                        _requirement = new CountryRequirement ();
                        break;
                    case 38:
                        _requirement = new TimedThemeRunningRequirement ();
                        break;
                    case 39:
                        _requirement = new MithrilOwnedRequirement ();
                        break;
                    case 40:
                        _requirement = new MithrilOwnedRangeRequirement ();
                        break;
                    // Unknown field numbers are skipped so the loop moves on to the next header.
                    default:
                        _input.Skip ();
                        break;
                }
            }
            // If the message has no tag, a plain RequirementTemplate is used, and it carries only
            // the id and the extensions.
            if (_requirement == null)
                _requirement = new RequirementTemplate ();
            // The rewind is needed because the scan has already passed the fields ahead of the
            // tag. Without it, an id or extensions written before the tag block would be lost.
            _input.RestoreCheckpoint (_checkpoint);
            // The full read runs only once, into the chosen instance, so that type's ReadKey
            // override sees every field in order.
            _input.ReadObject (_requirement);
            return _requirement;
        }

        /// <summary>
        /// Writes only the base fields. Subclass Write overrides call this method first and then
        /// add their tag block, so the base fields come before the tag in the stream.
        /// </summary>
        public override void Write (ProtoOutput _output)
        {
            if (!string.IsNullOrEmpty (id))
                _output.Write (1, id);
            if (extensions != null)
                _output.Write (2, extensions);
        }

    }
}
