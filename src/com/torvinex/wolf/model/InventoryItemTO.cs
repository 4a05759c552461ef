/*
 * Holds one reward with a count and update time. The reward is built by BaseReward.ReadAndCreate,
 * the two numbers use the Z read and write calls, and zero numbers are left out.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.model
{
	/// <summary>A stack of one reward in the inventory.</summary>
	public class InventoryItemTO : RakshaItem
	{
		public BaseReward reward;
		public int count;
		public long updatedTime;

		public InventoryItemTO() {}
		public InventoryItemTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: reward = BaseReward.ReadAndCreate(_input); break;
				case 2: count = _input.ReadIntZ(); break;
				case 3: updatedTime = _input.ReadLongZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// The reward is passed to the output without a default check.
			_output.Write(1, reward);
			if (count != 0) _output.WriteZ(2, count);
			if (updatedTime != 0) _output.WriteZ(3, updatedTime);
		}
	}
}
