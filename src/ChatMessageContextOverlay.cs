/*
 * Pops up a context menu beside a chat entry with visit, report and mute actions for one player,
 * identified by clide. Set positions the menu relative to a given transform, stores the player
 * data and refreshes the mute label from the chat mute state. Start attaches the button handlers.
 * Visit and report close the menu at once. Mute either unmutes straight away or asks, through a
 * dialog, whether to also report.
 */
using UnityEngine;
using System;

public class ChatMessageContextOverlay : BaseContextMenuOverlay
{
	private string clide;
	private string playerName;
	private com.torvinex.wolf.commands.NotificationTO srcNotification;

	[SerializeField]
	private ButtonSymbol visitButton, reportButton, muteButton;

	protected override void Start()
	{
		base.Start();

		if (visitButton) {
			visitButton.ResetOnClick(visitClicked);
		}

		if (reportButton) {
			reportButton.ResetOnClick(reportClicked);
		}

		if (muteButton) {
			muteButton.ResetOnClick(muteClicked);
		}
	}

	public void Set(Transform t, string clide, string playerName, com.torvinex.wolf.commands.NotificationTO srcNotification = null)
	{
		Vector3 offsetPos;
		var widget = t.GetComponent<UIWidget>();
		// The offset is (width, -height/2) of the anchor's widget. For example, a 200x40 widget
		// gives (200, -20). Without a UIWidget the offset is zero.
		offsetPos = new Vector3(widget ? widget.width : 0, widget ? widget.height * -0.5f : 0f);

		Track(t, offsetPos);
		this.clide = clide;
		this.playerName = playerName;
		this.srcNotification = srcNotification;

		UpdateMuteButton();
	}

	private void UpdateMuteButton()
	{
		if (muteButton) {
			muteButton.ResetOnClick(muteClicked);

			// HasProfile is checked first, so with no session profile the button reads Mute.
			if (Session.HasProfile && Session.Instance.Chat.IsMuted(clide)) {
				muteButton.SetText(Lang.Tran("button-unmute"));
			} else {
				muteButton.SetText(Lang.Tran("button-mute"));
			}
		}
	}
	
	private void visitClicked(ButtonSymbol btn)
	{
		comms.GetPlayerCommand.StartVisitCoroutine(clide);
		Close();
	}

	private void reportClicked(ButtonSymbol btn)
	{
		ShowReportDialog();
		Close();
	}

	private void ShowReportDialog()
	{
		ReportDialog.Show(ReportDialog.ReportType.Player, clide, srcNotification != null ? srcNotification : null);
	}

	private void muteClicked(ButtonSymbol btn)
	{
		var chats = Session.Instance.Chat;

		// Unmuting needs no dialog and leaves the menu open with its label refreshed.
		if (chats.IsMuted(clide)) {
			// simply unmute
			chats.SetMute(clide, false);
			UpdateMuteButton();
		} else {
			// This fallback is used in the dialog text and also overwrites the stored name.
			if (string.IsNullOrEmpty(playerName)) {
				playerName = "Player";
			}

			// ask if mute should be reported
			var data = new BasicDialog.DialogData();
			data.Type = "title-headline-1";
			data.Body = Lang.Tran("chat-muted-body", "player", playerName);
			data.Headline = Lang.Tran("chat-muted-headline", "player", playerName);
			// Both choices mute the player. The report choice also opens the report dialog, and
			// both refresh the side bar's current page when a side bar exists.
			data.Buttons =
				new System.Collections.Generic.Dictionary<string, Action>
					{
						{
							Lang.Tran("chat-muted-noreport"), delegate {
								chats.SetMute(clide, true);
								if(SideBar.Current) {
									SideBar.Current.Content.RefreshCurrentPage();
								}
							}
						},
						{
							Lang.Tran("chat-muted-report"), delegate {
								chats.SetMute(clide, true);
								ShowReportDialog();
								if(SideBar.Current) {
									SideBar.Current.Content.RefreshCurrentPage();
								}
							}
						}
					};
			var dialog = BasicDialog.Show(data);
			if (dialog) {
				dialog.ShowCloseButton();
			}

			// The menu closes while the mute dialog stays up.
			Close();
		}
	}
}
