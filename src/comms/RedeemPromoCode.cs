/*
 * Redeems a promo code through the inherited Execute overload, which takes success and failure
 * callbacks. On success the caller gets the server's result, or Unknown when the response has no
 * redeem part. An analytics event then records success or failure along with the code. On failure
 * the caller gets null and no event is sent.
 */
using System;
using com.torvinex.wolf.commands;
using UnityEngine;

namespace comms
{
    class RedeemPromoCode : WolfServiceCommand
    {
        private string code;

        public static RedeemPromoCode Send(string code, Action<RespRedeemPromoCode.RedeemPromoCodeResult?> onResult)
        {
            RedeemPromoCode command = new RedeemPromoCode { code = code };
            command.Execute(resp =>
                    {
                        var respRedeem = resp.redeemPromoCode;
                        var result = respRedeem == null ? RespRedeemPromoCode.RedeemPromoCodeResult.Unknown : respRedeem.result;
                        // The caller is told before the analytics event is tracked.
                        onResult(result);

                        var eventName = result == RespRedeemPromoCode.RedeemPromoCodeResult.Ok
                                            ? "promocode.success"
                                            : "promocode.fail";
                        Analytics.TrackEvent(eventName, new System.Collections.Generic.Dictionary<string, string>
                        {
                            {"ig_item", code}
                        });
                    },
                () => //Failed func
                    {
                        onResult(null);
                    });
            return command;
        }

        protected override void Execute(WolfServiceReq req)
        {
            req.redeemPromoCode = new ReqRedeemPromoCode();
            req.redeemPromoCode.code = code;
        }
    }
}
