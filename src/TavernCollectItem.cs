/*
 * Fills one row of the tavern dialog and handles that row's buttons. The dialog calls Setup for
 * each pooled row, which then shows one of three layouts: an invite row for a null friend, an
 * active friend with rank and collect button, or an inactive friend with a reminder button.
 * Collect, Message, Invite and OnClickVisit are button handlers. Message and the shared
 * FacebookReminderShown flag link rows back to the dialog, which refreshes every inactive row
 * after a reminder is sent.
 */
using UnityEngine;
using System;

using com.torvinex.wolf.model;
using com.torvinex.wolf.config;

public class TavernCollectItem : MonoBehaviour
{
	[SerializeField]
	GameObject contentNode;
	
	[SerializeField]
	GameObject activeOnlyNode;
	
	[SerializeField]
	GameObject inactiveOnlyNode;

	[SerializeField]
	GameObject inviteNode;

	[SerializeField]
	EmblemSymbol profilePicture;

	[SerializeField]
	UILabel positionLabel;

	[SerializeField]
	UILabel facebookNameLabel;

	[SerializeField]
	UILabel gameNameLabel;

	[SerializeField]
	ButtonSymbol collectButton;

	[SerializeField]
	ButtonSymbol messageButton;

	[SerializeField]
	ResourceAmountSymbol resourceSymbol;

	[SerializeField]
	ResourceFloatingOverlayUI floater;

	[SerializeField]
	CustomTextTooltipAnchor resourceTooltip;

	FriendTO friend;

	TavernCollectDialog dialog;

	public void Setup (TavernCollectDialog parentDialog, FriendTO friendTo, long timeStamp, int position, bool active) {
		friend = friendTo;

		dialog = parentDialog;

		// Rows are reused by the pooled table, so every optional node is switched off before the
		// one this row needs is switched on.
		GameObjectUtils.SetAllActive(false, contentNode, activeOnlyNode, inactiveOnlyNode, inviteNode);
		
		if (friend == null) {
			GameObjectUtils.SetActiveIfExists(inviteNode, true);
		}
		else {
			GameObjectUtils.SetActiveIfExists(contentNode, true);
			GameObjectUtils.SetActiveIfExists(activeOnlyNode, active);
			GameObjectUtils.SetActiveIfExists(inactiveOnlyNode, !active);
			
			// The player's own row uses the personal avatar, an empty Facebook name, and the
			// translated npc-elias text as its game name.
			if (friend.clide == Session.Instance.Profile.Clide) { // self
				if (profilePicture != null) {
					profilePicture.SetPersonalAvatar("r");
				}
				PopulateUtil.Populate (facebookNameLabel, string.Empty);
				PopulateUtil.Populate(gameNameLabel, Lang.Tran("npc-elias"));
			}
			else {
				if (profilePicture != null) {
					profilePicture.Setup(friend.flag, friend.clide);
				}
				PopulateUtil.Populate(facebookNameLabel, friend.facebookName);
				PopulateUtil.Populate(gameNameLabel, friend.name);
			}
			// The rank is shown one-based through StringUtils.AddCommasToNumber, so position 0
			// shows as 1; a negative position shows a dash.
			PopulateUtil.Populate(positionLabel, (position >= 0)? StringUtils.AddCommasToNumber(position + 1) : "-");

			FriendConfig cfg = Config.Shared.globals.friendConfig;
			
			if (active) {
				if (position < 0) {
					GameObjectUtils.SetActiveIfExists(collectButton, false);
				} else {
					// The cooldown is measured against the dialog's snapshot time, not the current
					// time. A friend harvested within the refresh interval gets a visible but
					// disabled button.
					if (timeStamp - friend.lastHarvestTime < cfg.harvestFriendsRefreshInterval) {
						GameObjectUtils.SetActiveIfExists(collectButton, true);
						if (collectButton != null) {
							collectButton.Disable();
						}
					} else {
						GameObjectUtils.SetActiveIfExists(collectButton, true);
						if (collectButton != null) {
							collectButton.Enable();
						}
					}
				}
				
				if (resourceTooltip != null) {
					resourceTooltip.Set(string.Empty, Lang.Tran ("tavern-tooltip-active", "Level", friend.castleLevel.ToString()));
				}
			} else {
				// Must come after the node switching above, because UpdateMessageButton checks
				// whether inactiveOnlyNode is active.
				UpdateMessageButton();
				
				if (resourceTooltip != null) {
					resourceTooltip.Set(string.Empty, Lang.Tran ("tavern-tooltip-inactive"));
				}
			}
			
			if (resourceSymbol != null) {
				int ratio = TavernCollectDialog.GetResourceAmount(cfg, friend.castleLevel);
				resourceSymbol.Set(com.torvinex.wolf.config.ResourceType.Platinum, ratio, animate:false);
			}
		}
	}

	public void UpdateMessageButton () { 	
		// check the friend is inactive...
		if (inactiveOnlyNode != null && inactiveOnlyNode.gameObject.activeSelf && messageButton != null) {
			if (!TavernCollectDialog.FacebookReminderShown) {
				messageButton.Enable();
			} else {
				messageButton.Disable();
			}
		}
	}

	public void Collect () {
		FriendConfig cfg = Config.Shared.globals.friendConfig;
		int amount = TavernCollectDialog.GetResourceAmount(cfg, friend.castleLevel);

		long currentTime = ServerTime.Instance.GetCurrentTimeLong();
		// The command is sent before any visual feedback, and the amount is the same one the row
		// displays.
		comms.HarvestTavernCommand.Send (friend, amount, currentTime);
		
		if (collectButton != null) {

			if (floater != null && dialog.floaterPanel != null) {
				ResourceFloatingOverlayUI v = ResourceFloatingOverlayUI.Spawn(floater, ResourceType.Platinum, amount);
				// Assigning transform.parent keeps the world scale, so the local scale is reset to
				// one under the floater panel.
				v.transform.parent = dialog.floaterPanel.transform;
				v.transform.position = collectButton.transform.position;
				v.transform.localScale = Vector3.one;
				v.StartFloat();
			}

			// Matches the disabled state that Setup gives a recently harvested friend.
			collectButton.Disable();
		}
	}
	
	public void Message () {

		string facebookTitle = Lang.HasTran("fb-remind-title", false) ? LangLocaliseTest.PostProcessUILabel(null, Lang.Tran ("fb-remind-title"), false) : null;
		string facebookMessage = LangLocaliseTest.PostProcessUILabel(null, Lang.Tran ("fb-remind-message"), false);
		
		Transition.Lock transition = Transition.Show(TransitionType.QuickLoad);

		// The reminder goes to every inactive friend in the dialog, not only the one on this row.
		string[] humanIds = dialog.GetInactiveFBList();
		FB.AppRequest(message: facebookMessage, to: humanIds, title: facebookTitle, callback: delegate (FBResult result) {
			transition.Release();

			bool repliedSuccessful = string.IsNullOrEmpty(result.Error);

			if (repliedSuccessful) {
				var arrayResult = JsonFx.Json.JsonReader.Deserialize(result.Text) as System.Collections.IDictionary;
				if (arrayResult != null) {
					var cancel = arrayResult["cancelled"];

					// A response marked cancelled counts as not sent, so nothing is tracked and
					// the message buttons stay enabled.
					if (cancel != null && bool.Parse(cancel.ToString())) {
						repliedSuccessful = false;
					}
				}

				if (repliedSuccessful) {
					var repliedList = arrayResult["to"] as System.Collections.IList;
					if (repliedList != null) {
						foreach (var reply in repliedList) {
							Analytics.TrackEvent ("tavern.invite", new System.Collections.Generic.Dictionary<string, string>() {
								{"FacebookId", reply.ToString()}
							});
						}
					}
					
					// Sets the shared reminder flag and refreshes the inactive rows, which
					// disables every message button.
					dialog.OnMessageSent();
				}
			}
		});
	}

	public void Invite () {
		TavernCollectDialog.SendInvite ();
	}

	// visit
	public void OnClickVisit() {
		// no visit to yourself
		if (friend.clide == Session.Instance.Profile.Clide) return;
		
		BasicDialog.DialogData Dialogparam = new BasicDialog.DialogData("title-headline-1");
		Dialogparam.Title = Lang.Tran("visit-confirm-title", "Visit");
		Dialogparam.Headline = Lang.Tran("visit-confirm-headline", "Are you sure?");
		Dialogparam.Body = Lang.Tran("visit-confirm", "name", friend.name, "Do you want to visit [name]?");
		
		// Cancel has no action; Visit starts the visit to this friend.
		Dialogparam.Buttons = new System.Collections.Generic.Dictionary<string, System.Action>() {
			{ Lang.Tran("cancel", "Cancel"), null },
			{ Lang.Tran("visit", "Visit"), () => {
				comms.GetPlayerCommand.StartVisitCoroutine(friend.clide, null, null, null);
			}}
		};
		BasicDialog.Show(Dialogparam);
	}
}
