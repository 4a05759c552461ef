/*
 * Holds an integer min and max, read with ReadIntZ and written with the paired WriteZ. Zero values
 * are omitted on write, and unknown keys are skipped on read.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
    public class IntRange : RakshaItem
    {
        public IntRange()
        {
        }


        public IntRange(RakshaRoot root) : base(root) { }

        /// <summary>
        /// A stream with neither key yields the range 0 to 0, since both fields start at zero.
        /// </summary>
        [DefaultValue(0)]
        public int min = 0;

        [DefaultValue(0)]
        public int max = 0;


        
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch(_key) {
                case 1:
                    min = _input.ReadIntZ();
                    break;
                case 2:
                    max = _input.ReadIntZ();
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output) {
            if (min != 0) {
                _output.WriteZ(1, min);
            }

            if (max != 0) {
                _output.WriteZ(2, max);
            }
        }
    }
}
