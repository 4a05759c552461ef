/*
 * Reports a store purchase to the server, then finishes it with the store. CreateAndExecute always
 * shows a quick-load transition and starts the base Execute(result) coroutine directly, and isRPC
 * is always true. Execute sends the serialized receipt with the store and price details.
 * HandleResponse releases the transition and decides whether to consume the product.
 */
using OnePF;
using com.torvinex.wolf.commands;
using UnityEngine;

namespace comms {
	class ConsumePurchaseCommand : WolfServiceCommand {

		private Purchase purchase;
		private string currencyCode;
		private string storeLocale;
		private string localPrice;
		private Transition.Lock transitionLock;
		
		public ConsumePurchaseCommand() { }	// for reflection

		internal override bool isRPC {
			get { return true; }
		}

		public static void CreateAndExecute(Purchase purchase, string currencyCode, string storeLocale, string localPrice) {
			ConsumePurchaseCommand command = new ConsumePurchaseCommand();
			command.purchase = purchase;
			command.currencyCode = currencyCode;
			command.storeLocale = storeLocale;
			command.localPrice = localPrice;
			command.transitionLock = Transition.Show(TransitionType.QuickLoad);

			WolfServiceResult result = new WolfServiceResult();
			Session.Instance.StartCoroutine(command.Execute(result));
		}

		protected override void Execute(WolfServiceReq req) {
			// Send immediately, we want to know even outside of gameplay.
			req.consumePurchase = new ReqConsumePurchase { 
				receiptJson = purchase.Serialize(),
				storeType = WolfIAP.GetStoreType(),
				currencyCode = currencyCode,
				storeLocale = storeLocale,
				localPrice = localPrice
			};
			WolfIAP.OnConsume(purchase.Sku);
		}
		
		#region Response Handling
		internal override void HandleResponse(WolfServiceResp resp) {
			transitionLock.Release();
			base.HandleResponse(resp);
			// When the server asks for a retry, the product is not consumed with the store;
			// OnConsumeFinished still receives the reply either way.
			if (!resp.consumePurchase.retry) {
				OpenIAB.consumeProduct(purchase);
			}
			WolfIAP.OnConsumeFinished(resp.consumePurchase);
		}
		#endregion
	}
}
