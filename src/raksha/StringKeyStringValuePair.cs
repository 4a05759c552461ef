/*
 * A two-field record that reads and writes its key and value as strings under keys 1 and 2.
 */
using System.ComponentModel;

namespace raksha
{
    /// <summary>A free-form key and value, as carried in the config records' extensions.</summary>
    public class StringKeyStringValuePair : RakshaItem
    {
        [DefaultValue("")]
        public string key = string.Empty;
        [DefaultValue("")]
        public string value = string.Empty;

        public StringKeyStringValuePair()
        {
        }

        public StringKeyStringValuePair(RakshaRoot root) : base(root)
        {
        }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: key = _input.ReadString(); break;
                case 2: value = _input.ReadString(); break;
                // Skipping lets the read go on past keys this record does not know.
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            // Null or empty strings are left out, and a record read without them keeps
            // string.Empty, so null becomes empty after a round trip.
            if (!string.IsNullOrEmpty(key)) _output.Write(1, key);
            if (!string.IsNullOrEmpty(value)) _output.Write(2, value);
        }
    }
}
