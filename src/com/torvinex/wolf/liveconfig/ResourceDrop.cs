/*
 * Holds one drop rule for a points event and moves it through the proto stream as a RakshaItem,
 * using key 1 for the condition and key 2 for the amount.
 */
using raksha;

namespace com.torvinex.wolf.liveconfig
{
    /// <summary>The amount of a points event's resource dropped for one kind of battle win.</summary>
    public class ResourceDrop : RakshaItem
    {
        public ResourceDropCondition dropCondition;
        public float dropAmount;

        public ResourceDrop() { }
        public ResourceDrop(RakshaRoot root) : base(root) { }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: dropCondition = (ResourceDropCondition)_input.ReadInt(); break;
                case 2: dropAmount = _input.ReadFloat(); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            _output.Write(1, (int)dropCondition);
            // The condition is always written, but an amount of 0 is left out. A reader then never
            // sets dropAmount, which stays 0 on a new instance.
            if (dropAmount != 0) _output.Write(2, dropAmount);
        }
    }
}
