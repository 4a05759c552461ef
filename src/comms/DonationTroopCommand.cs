/*
 * Donates a troop to an alliance member's request optimistically. While the request is built, the
 * costs are spent and the donation is recorded on the request; both are reversed if the server
 * reports a status other than Ok. StartCoroutine refuses a second donation by the same user to the
 * same request. Otherwise it runs the coroutine on the Session behind a quick-load transition.
 * With no response, the offline dialog is shown when offline, and any other case is only logged,
 * so the local spend and donation stay in place.
 */
using System.Collections;
using System.Collections.Generic;

using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

using UnityEngine;


namespace comms
{
	public class DonationTroopCommand : WolfServiceCommand
	{
		AllianceTroopDonationRequestNotification request;
		TroopDonationTemplate donateTroop;
        
		public static Coroutine StartCoroutine(AllianceTroopDonationRequestNotification request, TroopDonationTemplate donateTroop)
        {
            var userClide = UserProfile.Current.Clide;
            // Guards against double taps: if the current user's clide already has a donation on
            // this request, nothing is sent and callers get a null Coroutine.
            if (request.HasDonation(userClide))
            {
                Logger.Warn("Tried to donate twice to the same request... ignoring. (this could be due to quick tap)");
                return null;
            }

			var cmd = new DonationTroopCommand()
			{
				request = request,
				donateTroop = donateTroop,
			};
            Session s = Session.Instance;
            return s.StartCoroutine(cmd.CreateAllianceCoroutine());
        }


		protected override void Execute(WolfServiceReq req)
		{
			
			string troopTemplateId = donateTroop.troop.id;
            req.donateTroop = new ReqDonateTroop { troopId = troopTemplateId, targetClide = request.RequesterClide };

			// add possible costs
			ArrayUtils.AddToArray( ref req.donateTroop.spent, donateTroop.costs );

			Logger.InfoCh("comms", "Donate troop: " + troopTemplateId + " to " + request.RequesterClide);
			// Remove the costs from user's profile (assume the donation will work)
			Session.Instance.Profile.Resources.Spend(donateTroop.costs);

			// Improve it on the clients request as well. 
			// They will get an event in the future with the actual status.
            request.AddUserDonation(donateTroop);
        }

        IEnumerator CreateAllianceCoroutine()
		{
            Transition.Lock transition = Transition.Show(TransitionType.QuickLoad);

            WolfServiceResult result = new WolfServiceResult();
            yield return Session.Instance.StartCoroutine(Execute(result));
			// The transition is released as soon as the request finishes, before the response is
			// examined, so it is released on every outcome.
			transition.Release();
			
            RespDonateTroop respDonate = (result.Response != null) ? result.Response.donateTroop : null;
			if (respDonate != null)
			{
				// if donation was not OK, refund the user.
				if (respDonate.status != RespDonateTroop.DonateStatus.Ok)
				{	
					// A non-Ok status undoes both optimistic steps from Execute: the costs are
					// added back and the user's donation is cancelled on the request.
					Logger.InfoCh("comms", "Donate troop was not ok, refunding.");
					Session.Instance.Profile.Resources.Add(donateTroop.costs);
                    request.CancelUserDonation(donateTroop);
					
				}
			}
			else if (result.Offline)
			{
				OfflineUtils.ShowOfflineDialog();
			}
			else
			{
				Logger.Error(ErrorNo.Alliance_ModifyFailed, "Failed to donate troop... no server response.");
			}
        }
    }
}
