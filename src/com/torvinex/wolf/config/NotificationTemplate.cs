/*
 * Defines a notification: its id and group, title and subtitle, ticker and iOS texts, big-style
 * image, title and icon strings, a list of actions plus a default action, a requirement reference,
 * scheduling values and a preference. ReadKey and Write map these to keys 1 to 0x13, skipping 11.
 * The requirement is stored as an id and resolved to a RequirementTemplate only when requirement
 * is read, through GetRequirementById on the GameConfig from GetDb. Write leaves out fields at
 * their default, and on read those fields come back from the field initializers.
 */
namespace com.torvinex.wolf.config {
    using JsonFx.Json;
    using raksha;
    using System.ComponentModel;

    public class NotificationTemplate : RakshaItem {
        [System.ComponentModel.DefaultValueAttribute("")]
        public string id = string.Empty;
        /// <summary>
        /// Write compares type with 0 rather than with NotificationGroupUnknown, so leaving out key
        /// 2 round-trips to this default only while that member is the zero value.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(NotificationGroup.NotificationGroupUnknown)]
        public NotificationGroup type;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string title = string.Empty;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string subtitle = string.Empty;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string tickerText = string.Empty;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string imageDefunctFrampt = string.Empty;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string bigImage = string.Empty;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string bigTitle = string.Empty;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string bigLargeIcon = string.Empty;
        /// <summary>
        /// Nested NotificationAction array under key 10, where each element carries its own text,
        /// image and parameters.
        /// </summary>
        public NotificationAction[] actions = new NotificationAction[0];
        private RequirementTemplate _requirement;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string requirement_id = string.Empty;
        [System.ComponentModel.DefaultValueAttribute((float) 0f)]
        public float scheduleMinutes;
        /// <summary>
        /// scheduleTime is a long, written with WriteZ and read with ReadLongZ, while
        /// scheduleMinutes and minMinutesInFuture are floats. Nothing in this class relates these
        /// three values to one another.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute((long) 0L)]
        public long scheduleTime;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string iosText = string.Empty;
        /// <summary>
        /// A single nested action under key 0x10, which stays null when the stream does not carry
        /// that key.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute((object) null)]
        public NotificationAction defaultAction;
        /// <summary>
        /// The same zero test that Write applies to type also applies to preference.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(NotificationPref.NotificationPrefUnknown)]
        public NotificationPref preference;
        /// <summary>
        /// image is an array of EnvironmentString objects under key 0x12, separate from the plain
        /// imageDefunctFrampt string under key 6.
        /// </summary>
        public EnvironmentString[] image = new EnvironmentString[0];
        [System.ComponentModel.DefaultValueAttribute((float) 0f)]
        public float minMinutesInFuture;

        public NotificationTemplate() {
        }

        public NotificationTemplate(RakshaRoot root) : base(root) {
        }

        [JsonIgnore]
        public RequirementTemplate requirement {
            // Caches the looked-up RequirementTemplate. A null result or a missing GameConfig
            // leaves it uncached, so the next read tries again, and a cached requirement is not
            // refreshed if requirement_id changes.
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
                    // Enums are read as unsigned numbers and cast through int, mirroring the
                    // (uint)(int) casts in Write.
                    this.type = ((NotificationGroup) (int) _input.ReadUint());
                    break;
                case 3:
                    this.title = _input.ReadString();
                    break;
                case 4:
                    this.subtitle = _input.ReadString();
                    break;
                case 5:
                    this.tickerText = _input.ReadString();
                    break;
                case 6:
                    this.imageDefunctFrampt = _input.ReadString();
                    break;
                case 7:
                    this.bigImage = _input.ReadString();
                    break;
                case 8:
                    this.bigTitle = _input.ReadString();
                    break;
                case 9:
                    this.bigLargeIcon = _input.ReadString();
                    break;
                case 10:
                    this.actions = ((NotificationAction[]) _input.ReadObjects(typeof(NotificationAction)));
                    break;
                // Key 11 has no case here and is never written, so a stream that holds it reaches
                // Skip.
                case 12:
                    this.requirement_id = _input.ReadString();
                    break;
                case 13:
                    this.scheduleMinutes = _input.ReadFloat();
                    break;
                case 14:
                    // ReadLongZ pairs with WriteZ at key 14, and both sides must keep the same
                    // encoding.
                    this.scheduleTime = _input.ReadLongZ();
                    break;
                case 15:
                    this.iosText = _input.ReadString();
                    break;
                // Keys from 16 up are written in hex, so 0x10 is 16 and 0x13 is 19, matching the
                // same literals in Write.
                case 0x10:
                    this.defaultAction = ((NotificationAction) _input.ReadObject(typeof(NotificationAction)));
                    break;
                case 0x11:
                    this.preference = ((NotificationPref) (int) _input.ReadUint());
                    break;
                case 0x12:
                    this.image = ((EnvironmentString[]) _input.ReadObjects(typeof(EnvironmentString)));
                    break;
                case 0x13:
                    this.minMinutesInFuture = _input.ReadFloat();
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output) {
            // Some strings are tested with string.IsNullOrEmpty and others are compared with
            // string.Empty; either way, an empty string writes nothing.
            if (!string.IsNullOrEmpty(this.id)) {
                _output.Write(1, this.id);
            }
            if ((this.type != 0)) {
                _output.Write(2, ((uint) (int) this.type));
            }
            if ((this.title != string.Empty)) {
                _output.Write(3, this.title);
            }
            if ((this.subtitle != string.Empty)) {
                _output.Write(4, this.subtitle);
            }
            if ((this.tickerText != string.Empty)) {
                _output.Write(5, this.tickerText);
            }
            if (!string.IsNullOrEmpty(this.imageDefunctFrampt)) {
                _output.Write(6, this.imageDefunctFrampt);
            }
            if (!string.IsNullOrEmpty(this.bigImage)) {
                _output.Write(7, this.bigImage);
            }
            if ((this.bigTitle != string.Empty)) {
                _output.Write(8, this.bigTitle);
            }
            if (!string.IsNullOrEmpty(this.bigLargeIcon)) {
                _output.Write(9, this.bigLargeIcon);
            }
            if ((this.actions != null)) {
                _output.Write(10, ((ProtoItem[]) this.actions));
            }
            if (!string.IsNullOrEmpty(this.requirement_id)) {
                _output.Write(12, this.requirement_id);
            }
            // Floats are compared exactly with 0. For example, scheduleMinutes 0.5 writes key 13,
            // while 0 writes nothing and reads back as 0.
            if ((this.scheduleMinutes != 0f)) {
                _output.Write(13, this.scheduleMinutes);
            }
            // A scheduleTime of 0 is not written, and any other value, negative ones included,
            // goes out under key 14.
            if ((this.scheduleTime != 0L)) {
                _output.WriteZ(14, this.scheduleTime);
            }
            if ((this.iosText != string.Empty)) {
                _output.Write(15, this.iosText);
            }
            // The default action is written as one nested object only when it is set.
            if ((this.defaultAction != null)) {
                _output.Write(0x10, this.defaultAction);
            }
            if ((this.preference != 0)) {
                _output.Write(0x11, ((uint) (int) this.preference));
            }
            // A null image array is skipped, as is a null actions array above, and on read an
            // absent key leaves the empty-array initializer.
            if ((this.image != null)) {
                _output.Write(0x12, ((ProtoItem[]) this.image));
            }
            if ((this.minMinutesInFuture != 0f)) {
                _output.Write(0x13, this.minMinutesInFuture);
            }
        }
    }
}
