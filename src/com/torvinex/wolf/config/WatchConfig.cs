/*
 * Holds the watch accessory settings as a raksha item: an on/off flag and a refresh interval, each
 * read and written under its own field number, with unknown fields skipped.
 */
using System.ComponentModel;
using raksha;

namespace com.torvinex.wolf.config
{
    /// <summary>
    /// Settings for the companion watch accessory: whether it is offered and how often its data
    /// is refreshed.
    /// </summary>
    public class WatchConfig : RakshaItem
    {
        [DefaultValue(false)]
        public bool enabled;
        [DefaultValue(0f)]
        public float refreshSeconds;

        public WatchConfig()
        {
        }

        public WatchConfig(RakshaRoot root) : base(root)
        {
        }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: enabled = _input.ReadBool(); break;
                case 2: refreshSeconds = _input.ReadFloat(); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            // Values equal to the declared defaults (false and 0) are not written, so a reader
            // keeps those defaults.
            if (enabled) _output.Write(1, enabled);
            if (refreshSeconds != 0f) _output.Write(2, refreshSeconds);
        }
    }
}
