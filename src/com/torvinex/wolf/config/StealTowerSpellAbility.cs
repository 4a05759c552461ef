/*
 * Holds a count of spells to steal and a spell level offset, stored under keys 1 and 2.
 */
using UnityEngine;
using raksha;
using JsonFx.Json;
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
    public class StealTowerSpellAbility : RakshaItem
    {
        /// <summary>
        /// Unsigned: read with ReadUint and written with the plain Write overload, not the Z
        /// variant.
        /// </summary>
        [DefaultValue(0L)]
        public uint numOfSpellsToSteal = 0;
        /// <summary>
        /// Signed, so it goes through WriteZ and ReadIntZ. A value of 0 is not written and reads
        /// back as 0.
        /// </summary>
        [DefaultValue(0)]
        public int spellLevelOffest = 0;

        public StealTowerSpellAbility() {
        }

        public StealTowerSpellAbility(RakshaRoot root) : base(root) {
        }
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
            case 1:
                numOfSpellsToSteal = _input.ReadUint();
                break;
            case 2:
                spellLevelOffest = _input.ReadIntZ();
                break;
            default:
                _input.Skip();
                break;
            }
        }
        
        public override void Write(ProtoOutput _output)
        {
            if (numOfSpellsToSteal != 0)
            {
                _output.Write(1, numOfSpellsToSteal);
            }
            if (spellLevelOffest != 0)
            {
                _output.WriteZ(2, spellLevelOffest);
            }
        }
    }
}
