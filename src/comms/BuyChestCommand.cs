using System.Collections;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.liveconfig;
using UnityEngine;

namespace comms
{
	/// <summary>
	/// Buys a shop chest: the cost is spent locally and the chest (its id and the shop entry's) is
	/// bought from the server at once behind a loading transition; the server grants what is in the
	/// chest as a reward, which opens the chest dialog. Offline, the cost is given back.
	/// </summary>
	public class BuyChestCommand : WolfServiceCommand
	{
		private string chestId;
		private string shopChestId;
		private Resource cost;

		public BuyChestCommand() {}	// for reflection

		internal override bool isRPC { get { return true; } }

		public static Coroutine StartCoroutine(ShopChestItem chest)
		{
			return Start(chest.chestId, chest.cost, chest.id);
		}

		public static Coroutine StartCoroutine(ShopChestConfig chest)
		{
			return Start(chest.chestId, ResourceDropEventUtils.GetLiveChestCost(chest), chest.id);
		}

		private static Coroutine Start(string chestId, Resource cost, string shopId)
		{
			var command = new BuyChestCommand { chestId = chestId, shopChestId = shopId, cost = cost };
			Analytics.TrackEvent("ig.buy", "ig_item", shopId);
			return Session.Instance.StartCoroutine(command.BuyCoroutine());
		}

		protected override void Execute(WolfServiceReq req)
		{
			req.buyChest = new ReqBuyChest
			{
				chestId = chestId,
				shopChestId = shopChestId,
				spendResource = cost
			};
		}

		private IEnumerator BuyCoroutine()
		{
			UserProfile profile = Session.Instance.Profile;
			if (cost != null)
			{
				profile.Resources.Spend(cost.type, cost.amount);
			}
			Transition.Lock transition = Transition.Show(TransitionType.QuickLoad);
			var result = new WolfServiceResult();
			yield return Session.Instance.StartCoroutine(Execute(result));
			transition.Release();
			if (result.Response == null)
			{
				if (cost != null)
				{
					profile.Resources.Add(cost.type, cost.amount);
				}
				OfflineUtils.ShowOfflineDialog();
			}
		}
	}
}
