/*
 * A perk holding a modifier type and a float value, layered on PerkTemplate the same way as
 * TroopModifierPerk but with marker key 3. The _wbase flag separates the outer keys, which are the
 * base 1 and 2 plus the marker, from the inner keys: 1 for perkType and 2 for value.
 */
namespace com.torvinex.wolf.config {
    using UnityEngine;
    using raksha;
    using System.ComponentModel;

    public class ValueModifierPerk : PerkTemplate {
        /// <summary>
        /// Set only during the nested read or write. While it is true, keys 1 and 2 mean perkType
        /// and value instead of the base id and requirement id.
        /// </summary>
        bool _wbase;

        [System.ComponentModel.DefaultValueAttribute(PerkModifierType.Unassigned)]
        public PerkModifierType perkType;
        [System.ComponentModel.DefaultValueAttribute((float) 0f)]
        public float value;

        public ValueModifierPerk() {
        }

        public ValueModifierPerk(RakshaRoot root) : base(root) {
        }

        protected override void ReadKey(int _key, ProtoInput _input) {
            if (_wbase) {
                switch (_key) {
                    case 1:
                        this.perkType = ((PerkModifierType) (int) _input.ReadUint());
                        break;
                    case 2:
                        this.value = _input.ReadFloat();
                        break;
                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
                return;
            }
            switch (_key) {
                case 3:
                    // The flag is set around ReadObject so that the nested keys 1 and 2 are read
                    // as perkType and value rather than as the base fields.
                    _wbase = true;
                    _input.ReadObject(this);
                    _wbase = false;
                    break;
                default:
                    base.ReadKey(_key, _input);
                    break;
            }
        }

        public override void Write(ProtoOutput _output) {
            // Writes the base keys, then this object under key 3 with the flag set. The flag is
            // cleared afterwards so the next Write starts at the outer level.
            if (!_wbase) {
                base.Write(_output);
                _wbase = true;
                _output.Write(3, this);
                _wbase = false;
                return;
            }
            if ((this.perkType != 0)) {
                _output.Write(1, ((uint) (int) this.perkType));
            }
            // The float test is exact: value 0.25 writes inner key 2, while 0 writes nothing and
            // reads back as 0.
            if ((this.value != 0f)) {
                _output.Write(2, this.value);
            }
        }
    }
}
