/*
 * Shows one alliance join request as a chat row. Set fills the name, message, portrait and time
 * from the notification, then UpdateButtons sets the approve and decline buttons. The approve and
 * decline handlers check the local player's role through HasPermission and ask for confirmation
 * through a dialog. Only after that do they mark the notification as answered, refresh the buttons
 * and send the command with the requester's clide. Tapping the stretched hit collider opens a
 * context overlay for the requester. Set must run before the approve, decline or visit handlers
 * are used, because they read the stored notification.
 */
using tptk.animation;
using UnityEngine;

public class ChatAllianceRequestItem : MonoBehaviour
{
	/// <summary>
	/// Assigned in Set and read by every handler. Its UserResponded flag is what UpdateButtons
	/// checks, so a row set again with the same notification keeps its buttons disabled.
	/// </summary>
	private AllianceMembershipNotification notification;
	[SerializeField]
    private UILabel nameLabel; // allow null
    [SerializeField]
    private UILabel label;
    [SerializeField]
    private ButtonSymbol visitButton;
    [SerializeField]
    private UIWidget hitColliderStretch;
    
    // if null, means it's a "peon" view that only can see approve stuff
    [SerializeField]
    private ButtonSymbol approveButton;
    [SerializeField]
    private ButtonSymbol declineButton;
    [SerializeField]
    private GameObject buttonsHolder; //only use for peons
    [SerializeField]
    private EmblemSymbol portrait;
	[SerializeField]
	private ChatMessageContextOverlay contextOverlayPrefab;
    [SerializeField]
    private UILabel timeLbl; // can be null;

	/// <summary>
	/// Routes a tap on the hit collider to OnClicked, adding the click component if it is missing.
	/// UIDragScrollView on the button colliders lets a drag that starts on a button still scroll
	/// the surrounding list.
	/// </summary>
	private void Start()
	{
		if (hitColliderStretch) {
			NGUITools.AddMissingComponent<ButtonSymbolMessage>(hitColliderStretch.gameObject).OnClickAction = OnClicked;
		}

        if (approveButton && approveButton.InternalCollider)
        {
            NGUITools.AddMissingComponent<UIDragScrollView>(approveButton.InternalCollider.gameObject);
        }

        if (declineButton && declineButton.InternalCollider)
        {
            NGUITools.AddMissingComponent<UIDragScrollView>(declineButton.InternalCollider.gameObject);
        }
    }

    public void Set(AllianceMembershipNotification notification)
    {
        this.notification = notification;
        if (nameLabel)
        {
            // A request with no membership shows an empty name.
            nameLabel.text = notification.membership != null ? notification.membership.playerName : string.Empty;
        }

        string displayStr = notification.GetDisplayString();
        if (label) {
            label.text = displayStr;
            // ProcessText updates the measured height. A text shorter than two font sizes gets an
            // extra line break, so every row is at least two lines tall. For example, fontSize 20
            // and height 22 is below 40, so a newline is appended and the label is measured again.
            label.ProcessText(); // need to process for height calculations below

            if (label.height < label.fontSize*2)
            {
                label.text += "\n";
            }
            label.ProcessText(); // need to process again
        }

        if (portrait)
        {
            // With no membership the portrait keeps whatever it showed before.
            if (notification.membership != null)
            {
                portrait.Setup(notification.membership.playerFlag, notification.membership.clide);
            }
        } 
        
        notification.PopulateTimeAgo(timeLbl);

        UpdateButtons();

        if (hitColliderStretch)
        {
            hitColliderStretch.Update(); // update this widget so it matches the latest widget before we call update anchors
            UIUtils.UpdateAllAnchors(gameObject); // in case our label resulted in a bigger height that would make hitColliderStretch bigger
        }
    }

    /// <summary>
    /// Without approval rights the player only sees the refusal dialog. With them, nothing is sent
    /// until the confirmation's Approve button is pressed, since Cancel has no action. In the
    /// callback, UserResponded is set and the buttons are disabled before the approval command is
    /// issued.
    /// </summary>
    public void ApproveClicked()
    {
        if (HasPermission()) {
            var data = new BasicDialog.DialogData("title-headline-1");
            data.Title = Lang.Tran("alliance-approve-confirm-title", "Confirm Approval");
            data.Headline = Lang.Tran("alliance-approve-confirm-headline", "Confirm Kingdom member approval");
            data.Body = Lang.Tran("alliance-approve-confirm");
            var dialog = BasicDialog.Show(data);
            dialog.AddButton(Lang.Tran("cancel"));
            dialog.AddButton(Lang.Tran("alliance-approve", "Approve"), delegate {
                notification.UserResponded = true;
                UpdateButtons();
                comms.ApproveMembershipCommand.Approve(notification.membership.clide);
            });
		} else {
			ShowNotAllowed();
		}
    }

    public void DeclineClicked()
    {
        if (HasPermission()) {
            // The decline is sent only when the entry dialog reports Submitted, and the typed text
            // goes along as the reason.
            var dialog = MessageEntryDialog.Show(Lang.Tran("alliance-decline-msg", "Decline join request"),
                Lang.Tran("alliance-decline-msg-desc", string.Empty), Lang.Tran("alliance-decline", "Decline"),
                delegate(MessageEntryDialog activeDialog) {
                    if (activeDialog.Submitted) {
    					notification.UserResponded = true;
    					UpdateButtons();
                        comms.ApproveMembershipCommand.Decline(notification.membership.clide, activeDialog.InputValue);
                    }
                });

            // The dialog may be null, so the limits are applied only if it was shown. MinLength 0
            // allows an empty reason, and MaxLength comes from the global config.
            if (dialog) {
                dialog.MinLength = 0;
                dialog.MaxLength = (int)Config.Globals.maxApproveMembershipCommentLength;
            }
		} else {
			ShowNotAllowed();
		}
    }

	/// <summary>
	/// Names the player's role in the plural in the refusal text. A player with no alliance
	/// membership sees nothing.
	/// </summary>
	private void ShowNotAllowed()
	{
		var currMember = Session.Instance.Profile.AllianceMembership;
		if (currMember != null) {
			var roleStr = AllianceUtils.GetLocalisedRolePlural(currMember.Role);
			var data = new BasicDialog.DialogData("title-headline-2") {
				Title = Lang.Tran("alliance-approve-nopermission-title", "Kingdom Approval"),
				Headline = Lang.Tran("alliance-approve-nopermission-headline", "Sorry!"),
				Body = Lang.Tran("alliance-approve-nopermission", "role", roleStr, "[role] can not respond to join requests.")
			};
			BasicDialog.Show(data);
		}
	}
    
    public void VisitClicked()
    {
        comms.GetPlayerCommand.StartVisitCoroutine(notification.membership.clide);
    }

    /// <summary>
    /// The overlay opens only for a known requester other than the local player, and only when a
    /// prefab is assigned. It anchors to the hit collider if there is one, otherwise to this row.
    /// It also receives the source notification for reporting.
    /// </summary>
    private void OnClicked()
    {
        if (notification != null && notification.membership != null && !string.IsNullOrEmpty(notification.membership.clide) && notification.membership.clide != UserProfile.Current.Clide && contextOverlayPrefab)
        {
            var contextOverlay = RootUI.AddPrefab<ChatMessageContextOverlay>(contextOverlayPrefab.gameObject);
            contextOverlay.Set(hitColliderStretch ? hitColliderStretch.transform : transform, notification.membership.clide, notification.membership.playerName, notification.SrcNotificationTo);
        }
    }

    /// <summary>
    /// Once the request is answered, both buttons are disabled. Otherwise they are shown and
    /// enabled, but drawn Inactive for players without approval rights. Clicks still reach
    /// ApproveClicked and DeclineClicked, which show the refusal dialog in that case.
    /// </summary>
    private void UpdateButtons()
    {
        if (notification.UserResponded)
        {
            if (approveButton)
            {
                approveButton.Disable();
            }

            if (declineButton)
            {
                declineButton.Disable();
            }
        }
        else
        {
            var hasPermission = HasPermission();

            if (approveButton) {
                approveButton.gameObject.SetActive(true);
                approveButton.Enable();
                approveButton.SetState(hasPermission ? ButtonSymbol.ButtonState.Normal : ButtonSymbol.ButtonState.Inactive);
            }

            if (declineButton) {
                declineButton.gameObject.SetActive(true);
                declineButton.Enable();
                declineButton.SetState(hasPermission ? ButtonSymbol.ButtonState.Normal : ButtonSymbol.ButtonState.Inactive);
            }
        }
    }

    /// <summary>
    /// True only when the player has a membership whose role has approveJoiner set. Having no
    /// membership or no role gives false.
    /// </summary>
    private bool HasPermission()
    {
        var currMember = Session.Instance.Profile.AllianceMembership;
        return currMember != null && currMember.Role != null && currMember.Role.approveJoiner;
    }
}
