/*
 * Config item pairing a titan id with a float drop amount, read and written under keys 1 and 2.
 */
using raksha;

namespace com.torvinex.wolf.liveconfig
{
    /// <summary>A points event's extra drop for battles won with a given titan.</summary>
    public class AncientCurrencyDrop : RakshaItem
    {
        public string titan = string.Empty;
        public float dropAmount;

        public AncientCurrencyDrop() { }
        public AncientCurrencyDrop(RakshaRoot root) : base(root) { }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: titan = _input.ReadString(); break;
                case 2: dropAmount = _input.ReadFloat(); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            // An empty titan and a zero amount are left out; reading then keeps the initial empty
            // string and 0, so the round trip is unchanged.
            if (!string.IsNullOrEmpty(titan)) _output.Write(1, titan);
            if (dropAmount != 0) _output.Write(2, dropAmount);
        }
    }
}
