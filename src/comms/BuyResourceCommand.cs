/*
 * Queues a request that trades one resource for another, and applies the trade to the local
 * profile while the request is built. CreateAndEnqueue stores the two resources and the optional
 * tracking and event ids on a new command and hands it to the network queue. Execute is later
 * called with the outgoing request: it spends and adds on the profile, attaches the buy entry and
 * reports an analytics event. With no profile, Execute only logs a warning and the request gets no
 * buy entry.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using System.Collections.Generic;

namespace comms
{
    class BuyResourceCommand : WolfServiceCommand
    {
        private Resource purchaseResource;
        private Resource spendResource;
        /// <summary>
        /// Optional, and used only in the analytics event; it is never copied into the server
        /// request.
        /// </summary>
        private string transactionTrackingId;
        private string eventId;

        public BuyResourceCommand() { }

        public static void CreateAndEnqueue(Resource purchaseResource, Resource spendResource, string transactionTrackingId = null, string eventId = null)
        {
            Session.Instance.Network.Enqueue(new BuyResourceCommand
                                             {
                                                 purchaseResource = purchaseResource,
                                                 spendResource = spendResource,
                                                 transactionTrackingId = transactionTrackingId,
                                                 eventId = eventId,
                                             });
        }

        protected override void Execute(WolfServiceReq req)
        {
            UserProfile profile = Session.Instance.Profile;
            if (profile != null)
            {
                ReqBuyResource reqBuyResource = new ReqBuyResource
                                                {
                                                    purchaseResource = purchaseResource,
                                                    spendResource = spendResource,
                                                    eventId = eventId
                                                };
                // Spend runs before Add, so the local balances show the finished purchase before
                // any server reply arrives.
                profile.Resources.Spend(reqBuyResource.spendResource.type, reqBuyResource.spendResource.amount);
                profile.Resources.Add(reqBuyResource.purchaseResource.type, reqBuyResource.purchaseResource.amount);
                req.buyResource = reqBuyResource;

                Dictionary<string, string> parameters = new Dictionary<string, string>
                                                        {
                                                            {"ig_item", purchaseResource.type.ToString()},
                                                            {"ig_item_currency_type", purchaseResource.type.ToString()},
                                                            {"ig_item_quantity", purchaseResource.amount.ToString()},
                                                            {"ig_currency_type_spend", spendResource.type.ToString()},
                                                            {"ig_currency_quantity_spend", spendResource.amount.ToString()},
                                                            {"ig_item_group", "resource"},
                                                        };
                // The transaction id key is added only for a non-empty id, so a null or empty id
                // leaves it out of the event.
                if (!string.IsNullOrEmpty(transactionTrackingId))
                {
                    parameters["transaction_id"] = transactionTrackingId;
                }
                Analytics.TrackEvent("ig.buy", parameters);
            }
            else
            {
                Logger.WarnCh("comms", "Executed BuyResourceCommand but owner's profile is null.");
            }
        }
    }
}
