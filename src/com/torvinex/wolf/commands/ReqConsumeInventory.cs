/*
 * Sends a BaseReward under key 1 and a RewardClaimDataTO under key 2. On read, the BaseReward is
 * built through BaseReward.ReadAndCreate rather than through ReadObject.
 */
using raksha;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>Uses an inventory item.</summary>
	public class ReqConsumeInventory : RakshaItem
	{
		public BaseReward reward;
		public RewardClaimDataTO data;

		public ReqConsumeInventory() {}
		public ReqConsumeInventory(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: reward = BaseReward.ReadAndCreate(_input); break;
				case 2: data = (RewardClaimDataTO)_input.ReadObject(typeof(RewardClaimDataTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Both objects go to Write on every call, with no presence test here.
			_output.Write(1, reward);
			_output.Write(2, data);
		}
	}
}
