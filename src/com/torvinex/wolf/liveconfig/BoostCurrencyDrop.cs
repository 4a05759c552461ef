/*
 * Config item pairing a boost id with a float drop amount, stored under keys 1 and 2.
 */
using raksha;

namespace com.torvinex.wolf.liveconfig
{
    /// <summary>A points event's extra drop for each use of a given battle boost.</summary>
    public class BoostCurrencyDrop : RakshaItem
    {
        public string boost = string.Empty;
        public float dropAmount;

        public BoostCurrencyDrop() { }
        public BoostCurrencyDrop(RakshaRoot root) : base(root) { }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: boost = _input.ReadString(); break;
                case 2: dropAmount = _input.ReadFloat(); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            // Defaults are not written: an empty boost or a zero amount writes no key, and reading
            // the result back leaves the initial values in place.
            if (!string.IsNullOrEmpty(boost)) _output.Write(1, boost);
            if (dropAmount != 0) _output.Write(2, dropAmount);
        }
    }
}
