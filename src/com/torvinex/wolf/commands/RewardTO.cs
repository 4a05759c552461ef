/*
 * Describes one reward under keys 1 to 4: its id, the reward template, whether it was claimed and
 * a list of possible rewards.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.commands
{
	/// <summary>A reward given to the player, claimed or waiting.</summary>
	public class RewardTO : RakshaItem
	{
		public string id;
		public BaseReward rewardTemplate;
		public bool claimed;
		public BaseReward[] possibleRewards = new BaseReward[0];

		public RewardTO() {}
		public RewardTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: id = _input.ReadString(); break;
				// The template is built by BaseReward.ReadAndCreate rather than ReadObject. Key 4
				// passes the same factory to ReadObjects, so single and listed rewards are read
				// through one path.
				case 2: rewardTemplate = BaseReward.ReadAndCreate(_input); break;
				case 3: claimed = _input.ReadBool(); break;
				case 4: possibleRewards = (BaseReward[])_input.ReadObjects(typeof(BaseReward), BaseReward.ReadAndCreate); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(id)) _output.Write(1, id);
			_output.Write(2, rewardTemplate);
			// Only true is written. False is the default and is what a reader gets when key 3 is
			// absent.
			if (claimed) _output.Write(3, claimed);
			if (possibleRewards != null && possibleRewards.Length > 0) _output.Write(4, possibleRewards);
		}
	}
}
