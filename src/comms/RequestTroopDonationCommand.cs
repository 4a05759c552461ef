/*
 * Lets the player ask alliance members for troop donations. ShowPromptAndSend first shows any
 * blocking error, then either charges the skip cost through Requirements.Act while the cooldown
 * runs or goes straight to PromptAndSend. The message dialog's submit callback saves the text to
 * DeviceSettings and calls CreateAndEnqueue, which puts a command holding that comment on the
 * network queue. When the command executes, it checks the cooldown again, spends the skip cost
 * locally if it is still running, and stamps LastRequestTime.
 */
using System;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using UnityEngine;

namespace comms
{
	// ====================================================================================================================
	public class RequestTroopDonationCommand : WolfServiceCommand
	{
		private string comment = null;

		//--------------------------------------------------------------------------------------
		// Start the sequence of creating and sending an RequestTroopDonation command
		public static void ShowPromptAndSend()
		{
			UserProfile profile = UserProfile.Current;
			string errorMessage = profile.DonatedTroops.GetRequestErrorMessage();

			if ( !string.IsNullOrEmpty( errorMessage ) ) {
				BasicDialog.DialogData dd = new BasicDialog.DialogData( "title-headline-2" ) {
					Title 		= Lang.Tran("alliportal-noportal-title","Donation Portal"),
					Headline 	= Lang.Tran("alliportal-noportal-headline","Sorry!"),
					Body 		= errorMessage
				};
				BasicDialog.Show( dd );
				return;
			}

			// Any cooldown left, even one second, means the skip cost must be paid; the prompt
			// opens only if Requirements.Act reports success.
			bool needCost = ( profile.DonatedTroops.GetRequestCoolDownLeft().TotalSeconds > 0 );
			if ( needCost ) {
				Requirements.Act( profile.DonatedTroops.CostToSkip, (result) => {
					if ( result.Success ) {
						PromptAndSend();
					}
				});
			} else {
				PromptAndSend();
			}
		}

		private static void PromptAndSend()
		{
			MessageEntryDialog dialog = MessageEntryDialog.Show(
				Lang.Tran( "alliportal-request-title"	, "Request" ),
				Lang.Tran( "alliportal-request-desc"	, "Leave a short message to let your fellow members know what kind of troops you would like donated." ),
				Lang.Tran( "alliportal-request-cta"		, "REQUEST TROOPS" ),
				delegate(MessageEntryDialog d) {
					if ( d.Submitted ) {
						// The assignment both remembers the text on the device for next time and
						// passes the same text as the comment.
						CreateAndEnqueue( comment: DeviceSettings.TroopRequestMessage = d.InputValue );
					}
				});

			// Dialog limits and the prefilled text are applied only when Show returned a live
			// dialog object.
			if ( dialog ) {
				dialog.MinLength = 0;
				dialog.MaxLength = (int)Config.Globals.maxRequestTroopDonationCommentLength;
				// Prefills the last message sent, with RemoveUtf16 applied to it, or the default
				// text if nothing was saved.
				string cached = DeviceSettings.TroopRequestMessage;
				if ( string.IsNullOrEmpty( cached ) )
					cached = Lang.Tran( "alliportal-req-default-input" 	, "Please donate some troops!" );
				else
					cached = CharUtils.RemoveUtf16( cached );
				
				dialog.InputValue = cached;
			}
		}

		private static void CreateAndEnqueue( string comment = null )
		{
			// Execute stamps LastRequestTime, so a second submit within 5 seconds in either
			// direction is dropped. Example: a request stamped 3 s ago gives |−3| < 5, so the call
			// is ignored.
			TimeSpan timeDifference = UserProfile.Current.DonatedTroops.LastRequestTime - ServerTime.Instance.GetCurrentTime();
			if ( Mathf.Abs( (float)timeDifference.TotalSeconds ) < 5.0f ) {
				Debug.LogWarning( "Ignored RequestTroopDonationCommand because it was called recently. (avoids UI lag double click)" );
				return;
			}
				
			RequestTroopDonationCommand cmd = new RequestTroopDonationCommand() {
				comment = comment
			};

			Session.Instance.Network.Enqueue( cmd );
		}

		protected override void Execute( WolfServiceReq req )
		{
			UserProfile profile = UserProfile.Current;

			TimeSpan coolDown = profile.DonatedTroops.GetRequestCoolDownLeft();
			Resource cost = null;
			// The cooldown is checked again at execution time; while it still runs, the skip cost
			// is spent locally and reported as spent, otherwise spent stays null.
			if ( coolDown.TotalSeconds > 0 ) {
				
				Resource costToSkip = profile.DonatedTroops.CostToSkip;
				cost = costToSkip;
				profile.Resources.Spend( costToSkip );
			}

			// This stamp is the value CreateAndEnqueue compares against to drop repeat requests.
			profile.DonatedTroops.LastRequestTime = ServerTime.Instance.GetCurrentTime();

			req.requestTroopDonation = new ReqRequestTroopDonation() {
				comment = comment,
				spent 	= cost
			};
		}
	}
}
