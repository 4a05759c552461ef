/*
 * Sends a quest id as key 1 and an array of ClaimRewardTO entries as key 2. ReadKey replaces the
 * default empty array with what ReadObjects returns.
 */
using raksha;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>Completes a quest and claims its rewards.</summary>
	public class ReqCompleteQuest : RakshaItem
	{
		public string questId;
		public ClaimRewardTO[] claimRewards = new ClaimRewardTO[0];

		public ReqCompleteQuest() {}
		public ReqCompleteQuest(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: questId = _input.ReadString(); break;
				case 2: claimRewards = (ClaimRewardTO[])_input.ReadObjects(typeof(ClaimRewardTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(questId)) _output.Write(1, questId);
			// A null array and an empty array both write nothing, so a quest with no reward
			// entries sends key 1 only.
			if (claimRewards != null && claimRewards.Length > 0) _output.Write(2, claimRewards);
		}
	}
}
