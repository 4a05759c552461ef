/*
 * Returns a chest's possible rewards as a BaseReward array under key 1.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.commands
{
	/// <summary>What a chest may give.</summary>
	public class RespGetPossibleRewards : RakshaItem
	{
		public BaseReward[] possibleRewards = new BaseReward[0];

		public RespGetPossibleRewards() {}
		public RespGetPossibleRewards(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				// Besides the type, ReadObjects is handed BaseReward.ReadAndCreate here, unlike
				// the other array reads in these messages.
				case 1: possibleRewards = (BaseReward[])_input.ReadObjects(typeof(BaseReward), BaseReward.ReadAndCreate); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (possibleRewards != null && possibleRewards.Length > 0) _output.Write(1, possibleRewards);
		}
	}
}
