/*
 * One level of a spell: a list of ability ids resolved in one call through GetAbilitiesList, plus
 * an optional CastModifier stored inline.
 */
using UnityEngine;
using raksha;
using JsonFx.Json;
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
    public class SpellLevel : RakshaItem
    {
        protected AbilityTemplate[] _abilities;
        [JsonIgnore]
        public AbilityTemplate[] abilities {
            get {
                // Unlike the single-id properties, this does not check whether abilities_id is
                // empty; the list lookup runs whenever nothing is cached and a GameConfig is
                // available.
                if (_abilities == null) {
                    var cfg = GetDb<GameConfig>();
                    if (cfg != null) {
                        _abilities = cfg.GetAbilitiesList(abilities_id);
                    }
                }
                return _abilities;
            }
        }
        public string[] abilities_id = new string[]{};
        [DefaultValue((string) null)]
        public CastModifier modifier;

        public SpellLevel() {
        }

        public SpellLevel(RakshaRoot root) : base(root) {
        }
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
            case 1:
                abilities_id = _input.ReadStrings();
                break;
            case 2:
                modifier = (CastModifier) _input.ReadObject(typeof(CastModifier));
                break;
            default:
                _input.Skip();
                break;
            }
        }
        
        public override void Write(ProtoOutput _output)
        {
            // abilities_id is written on every call, even when empty.
            _output.Write(1, abilities_id);
            if (modifier != null) {
                _output.Write(2, modifier);
            }
        }
    }
}
