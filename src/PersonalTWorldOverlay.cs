/*
 * Refreshes the personal tournament overlay's labels and button state every frame from the
 * session's tournament stage. While a tournament runs, the time label alternates between time left
 * and battles remaining; after it ends, only the rank shows. Otherwise the overlay offers to join,
 * shows the disabled node when enroll requirements fail, or destroys itself when no contest is
 * available.
 */
using UnityEngine;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

public class PersonalTWorldOverlay : WorldMapNodeOverlayUI
{
	[SerializeField]
	private UILabel timeLeftLbl = null;
	
	[SerializeField]
	private UILabel positionLbl = null;

	[SerializeField]
	private float LabelFlipTime = 3.0f;

	private float timeSince = 0.0f;


	private void Start()
	{

		gameObject.AddComponent<ActionHighlightUi>().SetHighlightKey("pt");
	}
	
	/// <summary>
	/// Reuses Update so the first fill matches the per-frame refresh.
	/// </summary>
	protected override void Populate()
	{
		Update();
	}

	protected override void Update()
	{
		base.Update();

		PersonalTournamentStage data = Session.Instance.Contests.PersonalTournament;
		bool drawButton = true;

		if (data is PersonalTournamentInProgress)
		{
			PTProgressItemTO playerPosition = data.FindPlayerProgress(Session.Instance.Profile.Clide);
			if (timeLeftLbl)
			{
				bool flipFlop = false;
				if (LabelFlipTime > 0.0f && timeLeftLbl)
				{
					timeSince += Time.deltaTime;
					// Wrapping at twice the flip time forms a cycle: with 3 s, time left shows for
					// 0–3 s and battles remaining for 3–6 s. A flip time of zero or less leaves
					// flipFlop false, so only battles remaining shows.
					timeSince %= LabelFlipTime * 2.0f;

					flipFlop = (timeSince < LabelFlipTime );
				}

				if( flipFlop )
				{
					PopulateUtil.Populate(timeLeftLbl, DateUtils.CreateFriendlyTimeSpanString(data.GetTimeToExpire(), string.Empty, false));
				}
				else
				{
					int battlesForScoring = data.Confg.fightsForScoring;
					timeLeftLbl.text = Lang.Tran( "PT_ToastBattles", new Dictionary<string,string>(){{ "battlesDone", StringUtils.AddCommasToNumber( playerPosition != null ? playerPosition.fightsRemaining : 0 ) }, {"totalBattles", battlesForScoring.ToString()}}, "[battlesDone]/[totalBattles] battles remaining");
				}
			}

			string position = StringUtils.AddOrdinalLoc(data.Progresses.IndexOf(playerPosition) + 1);

			PopulateUtil.Populate(positionLbl, position);
			
		}
		else if (data is PersonalTournamentPost)
		{
			PopulateUtil.Populate(timeLeftLbl, string.Empty);
			
			PTProgressItemTO playerPosition = data.FindPlayerProgress(Session.Instance.Profile.Clide);
			string position = StringUtils.AddOrdinalLoc(data.Progresses.IndexOf(playerPosition) + 1);
			
			PopulateUtil.Populate(positionLbl, position);
		}
		else
		{
			ContestTemplate t = data.FindAvailableContest();
			if (t != null)
			{
				if ( !Requirements.Eval( t.enrollRequirements ) )
				{
					drawButton = false;
				}
				else
				{
					PopulateUtil.Populate(timeLeftLbl, Lang.Tran("pt-join"));
					PopulateUtil.Populate(positionLbl, string.Empty);
				}
			}
			else
			{

				Destroy(gameObject);
				return;
			}
		}

		// Shows one of the base class's activeNode and disabledNode and hides the other.
		GameObjectUtils.SetActiveIfExists(activeNode, drawButton);
		GameObjectUtils.SetActiveIfExists(disabledNode, !drawButton);
	}

	public void MoreInfoClicked()
	{
		Session.Instance.Contests.PersonalTournament.ShowMainDialog(null);
	}

	/// <summary>
	/// True while a tournament is waiting, active or finished; otherwise follows the display
	/// requirements of an available contest, or false when none exists.
	/// </summary>
	public static bool ShouldShow()
	{

		PersonalTournamentStage data = Session.Instance.Contests.PersonalTournament;
		if ( data.IsWaitingActiveOrPost() )
		{
			return true;
		}
		else
		{
			ContestTemplate t = data.FindAvailableContest();

			if( t != null )
			{
				return Requirements.Eval( t.displayRequirements );
			}
		}
		return false;
	}
}
