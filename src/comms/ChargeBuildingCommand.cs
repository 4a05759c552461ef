using System;
using System.Linq;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using UnityEngine;

namespace comms
{
	public class ChargeBuildingCommand : WolfServiceCommand {

		private EntityBuildingCharges buildingCharges;

		public ChargeBuildingCommand() {}	// for reflection

		/// <summary>
		/// Returns silently when there are no charges or nothing can be charged. The command is
		/// enqueued only after Requirements.Act reports success.
		/// </summary>
		public static void TryAndEnqueue(EntityBuildingCharges buildingCharges) {
			if (buildingCharges == null) {
				return;
			}
			BuildingCharge nextCharge = buildingCharges.GetNextChargable();
			if (nextCharge == null) {
				return;
			}
			Requirements.Act(nextCharge.costs.GetEnumerator(), delegate(RequirementActionResult result) {
				if (result.Success) {
					var command = new ChargeBuildingCommand {
						buildingCharges = buildingCharges
					};
					Session.Instance.Network.Enqueue(command);
				} else {
					Logger.InfoCh("UI", "Failed requirements for ChargeBuildingCommand");
				}
			});
		}

		protected override void Execute(WolfServiceReq req){
			// Called before any resource or charge changes below.
			Session.Instance.Quests.PreStateChange();

			//NOTE: Assumes you can only charge when you have enough cost
			BuildingCharge nextCharge = buildingCharges.GetNextChargable();
			UserProfile user = Session.Instance.Profile;
			foreach (Resource cost in nextCharge.costs) {
				user.Resources.Spend(cost);
			}

			//Charging resets the time for when the charge will be at its max if and only if it's finishing an already StartCharged charge.
			//A charge that was already being upgraded will just continue upgrading
			DateTime chargeTime;
			// Example: ChargedTime 12:00 with durationSeconds 3600 gives 13:00.
			if (nextCharge == buildingCharges.GetCurrentCharge()) {
				chargeTime = buildingCharges.ChargedTime.AddSeconds(buildingCharges.GetCurrentCharge().durationSeconds);
			} else {
				chargeTime = ServerTime.Instance.GetCurrentTime();
			}

			// Capped at the template's charge count. At 3 of 3, it stays 3.
			int newCharges = Mathf.Min(buildingCharges.Charges + 1, buildingCharges.TemplateAsBuilding.charges.Length);
			// The request reads Charges and ChargedTime after this call, so it carries the updated
			// values.
			buildingCharges.SetCharges(newCharges, chargeTime);

			//send a request to the server
			req.chargeBuilding = new ReqChargeBuilding {
				buildingId = buildingCharges.Entity.Id,
				newCharge = buildingCharges.Charges,
				startTime = DateUtils.DateTimeToUnixMSTimestamp(buildingCharges.ChargedTime)
			};

			// Done last, after local state and the request are both set.
			Session.Instance.Context.InvalidateContext();
		}
	}
}
