/*
 * Consumes an inventory reward, either through the network queue or as a direct call behind a
 * loading transition. CreateAndEnqueue only queues the command. CreateAndExecute shows a
 * quick-load transition, marks the command as RPC and starts the base Execute(result) coroutine on
 * the session instead of queueing. Execute applies the reward to the inventory and sends any
 * result data with the request.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

namespace comms {

	public class ConsumeInventoryCommand : WolfServiceCommand {

		private UserProfile profile;
		private BaseReward reward;
		private Transition.Lock transitionLock;
		/// <summary>
		/// True only for commands made by CreateAndExecute; the isRPC property returns it.
		/// </summary>
		private bool _isRPC;

		public ConsumeInventoryCommand() {}	// for reflection

		internal override bool isRPC {
			get { return _isRPC; }
		}

		protected override void Execute(WolfServiceReq req) {
			req.consumeInventory = new ReqConsumeInventory {
				reward = reward
			};
			req.type = ReqRepType.ConsumeInventory;
			UserRecords.RewardResults? rewardResults = profile.Inventory.Consume(reward);
			if (rewardResults.HasValue) {
				req.consumeInventory.data = rewardResults.Value.PopulateToTO();
			}

			// Gold from a chest currency reward is also added to the gold-chest-reward stat.
			if (reward is CurrencyReward && reward.sourceType == RewardSourceType.Chest) {
				Resource amount = ((CurrencyReward)reward).resource;
				if (amount.type == ResourceType.Gold) {
					profile.Stats.AddStat("gold-chest-reward", amount.amount);
				}
			}
		}

		public static ConsumeInventoryCommand CreateAndEnqueue(UserProfile profile, BaseReward reward) {
			ConsumeInventoryCommand command = new ConsumeInventoryCommand();
			command.profile = profile;
			command.reward = reward;

			Session.Instance.Network.Enqueue(command);
			return command;
		}

		public static void CreateAndExecute(UserProfile profile, BaseReward reward) {
			ConsumeInventoryCommand command = new ConsumeInventoryCommand();
			command.profile = profile;
			command.reward = reward;
			command.transitionLock = Transition.Show(TransitionType.QuickLoad);
			command._isRPC = true;

			WolfServiceResult result = new WolfServiceResult();
			Session.Instance.StartCoroutine(command.Execute(result));
		}

		#region Response Handling
		internal override void HandleResponse(WolfServiceResp resp) {
			// Only CreateAndExecute sets a lock, so queued commands skip the release.
			if (transitionLock != null) {
				transitionLock.Release();
			}
			base.HandleResponse(resp);
		}
		#endregion
	}
}
