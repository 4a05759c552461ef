/*
 * Holds one string key and one string value, stored as keys 1 and 2. Empty strings are not written
 * and read back as empty.
 */
using System.ComponentModel;
using System.Collections.Generic;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
    /// <summary>
    /// Distinct from the generic KeyValuePair&lt;TKey, TValue&gt; imported with
    /// System.Collections.Generic. The two differ in type-parameter count, so uses of the
    /// non-generic name refer to this class.
    /// </summary>
    public class KeyValuePair : RakshaItem
    {
        public KeyValuePair()
        {
        }


        public KeyValuePair(RakshaRoot root) : base(root) { }

        [DefaultValue("")]
        public string key = string.Empty;

        [DefaultValue("")]
        public string value = string.Empty;


        
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch(_key) {
                case 1:
                    key = _input.ReadString();
                    break;
                case 2:
                    value = _input.ReadString();
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output) {
            if (string.IsNullOrEmpty(key) == false) {
                _output.Write(1, key);
            }

            if (string.IsNullOrEmpty(value) == false) {
                _output.Write(2, value);
            }
        }
    }
}
