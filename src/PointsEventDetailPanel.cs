/*
 * Shows the detail view of one points event and handles its buttons. Rebuild stores the owning
 * dialog and then runs Refresh, which can later be called again with a new event and timestamp.
 * Refresh works out the event state from the timestamp, shows the matching state root, sets the
 * countdowns, fills in text and images, and chooses which of the battle and join-kingdom buttons,
 * if either, to show. GoBattle, PromptJoinKingdom and Close are button actions, and the first two
 * use the event stored by the last Refresh.
 */
using com.torvinex.wolf.config;
using com.torvinex.wolf.liveconfig;
using UnityEngine;

public class PointsEventDetailPanel : MonoBehaviour
{
    [SerializeField] private Countdown countdownTimer;
    [SerializeField] private Countdown bigCountdownTimer;
    [SerializeField] private Countdown panelCountdownTimer;
    [SerializeField] private UILabel titleLabel;
    [SerializeField] private UILabel contentLabel;
    [SerializeField] private UIScalingSprite fgImage;
    [SerializeField] private UIScalingSprite bgImage;
    [SerializeField] private GameObject preActiveRoot;
    [SerializeField] private GameObject activeRoot;
    [SerializeField] private GameObject postActiveRoot;
    [SerializeField] private ButtonSymbol battleButton;
    [SerializeField] private ButtonSymbol joinKingdomButton;
    /// <summary>
    /// Only Rebuild sets this, so Close needs Rebuild to have run first.
    /// </summary>
    private PointsEventDialog dialog;
    private PointsEvent eventData;

    public void Rebuild( PointsEventDialog _dialog, PointsEvent _eventData, ulong _timeStamp )
    {
        dialog = _dialog;
        Refresh( _eventData, _timeStamp );
    }

    public void Refresh( PointsEvent _eventData, ulong _timeStamp )
    {
        eventData = _eventData;
        PointsEventUtils.EventStates eventState = PointsEventUtils.GetPointsEventState( eventData,
                                                                                        _timeStamp );

        // Each root is active only when its state matches, so a state that matches none of the
        // three hides all of them.
        GameObjectUtils.SetActiveIfExists( preActiveRoot, eventState == PointsEventUtils.EventStates.PreActive );
        GameObjectUtils.SetActiveIfExists( activeRoot, eventState == PointsEventUtils.EventStates.Active );
        GameObjectUtils.SetActiveIfExists( postActiveRoot, eventState == PointsEventUtils.EventStates.PostActive );

        // The small countdown counts to the event start and the big one to the event end. The
        // panel countdown is set up by the event itself from the current timestamp.
        if ( countdownTimer != null )
        {
            countdownTimer.SetTargetTime( DateUtils.UnixTimeStampToDateTime( ( long )eventData.eventStartTime ) );
        }

        if ( bigCountdownTimer != null )
        {
            bigCountdownTimer.SetTargetTime( DateUtils.UnixTimeStampToDateTime( ( long )eventData.eventEndTime ) );
        }

        if ( panelCountdownTimer != null )
        {
            eventData.SetupCountdown( panelCountdownTimer, ( long )_timeStamp );
        }

        PopulateUtil.Populate( titleLabel, Lang.Tran( eventData.eventFlavor ) );
        PopulateUtil.Populate( contentLabel, Lang.Tran( eventData.eventDescription ) );

        // Both images always use the pre-event artwork, whatever state the event is in.
        if ( fgImage != null )
        {
            ResourceLoader.Instance.LoadInto( fgImage,
                                              ResourceLoader.Instance.GetScalingSpriteByID( eventData.preEventFGImage ) );
        }

        if ( bgImage != null )
        {
            ResourceLoader.Instance.LoadInto( bgImage,
                                              ResourceLoader.Instance.GetScalingSpriteByID( eventData.preEventBGImage ) );
        }

        // Both buttons are hidden first, so at most one of them is turned back on below.
        GameObjectUtils.SetAllActive( false, battleButton, joinKingdomButton );

        if ( eventData.eventType == LeaderboardEventType.Kingdom )
        {
            // A kingdom event with no alliance on the profile shows the join button and replaces
            // the description set above with the join-kingdom text. The battle button stays
            // hidden.
            if ( Session.Instance.Profile.Alliance == null )
            {
                GameObjectUtils.SetActiveIfExists( joinKingdomButton, true );
                PopulateUtil.Populate( contentLabel, Lang.Tran( "points-event-join-kingdom" ) );
            }
            else
            {
                SetupBattleButton( eventState );
            }
        }
        else
        {
            SetupBattleButton( eventState );
        }
    }

    public void Close()
    {
        dialog.Close();
    }

    /// <summary>
    /// Shows the battle button only while the event is active, drops resources and has a totaliser
    /// or leaderboard. The event's player stat must also have a purchase resource equal to the
    /// event's resource type, and a missing stat leaves the button hidden.
    /// </summary>
    private void SetupBattleButton( PointsEventUtils.EventStates eventState )
    {
        if ( eventState == PointsEventUtils.EventStates.Active
          && eventData.hasResourceDrop
          && ( eventData.hasTotaliser || eventData.hasLeaderboard ) )
        {
            PlayerStat playerStat = Config.Shared.GetPlayerStatById( eventData.statId );

            if ( playerStat != null && playerStat.purchaseResource == eventData.resourceType )
            {
                GameObjectUtils.SetActiveIfExists( battleButton, true );
            }
        }
    }

    /// <summary>
    /// Picks the battle type from the first drop whose condition is one of the four win conditions
    /// and skips drops with any other condition. For example, a drop with an unlisted condition
    /// followed by an arena win leads to the guardian battle. If no drop matches, nothing happens.
    /// </summary>
    public void GoBattle()
    {
        BattleType battleType = BattleType.BTUnknown;

        foreach ( ResourceDrop drop in eventData.drops )
        {
            switch ( drop.dropCondition )
            {
                case ResourceDropCondition.DropCondPVPWin:
                    battleType = BattleType.BTPvP;
                    break;

                case ResourceDropCondition.DropCondArenaWin:
                    battleType = BattleType.BTGuardian;
                    break;

                case ResourceDropCondition.DropCondWarWin:
                    battleType = BattleType.BTWar;
                    break;

                case ResourceDropCondition.DropCondDailyCampaignWin:
                    battleType = BattleType.BTDailyCampaign;
                    break;
            }

            if ( battleType != BattleType.BTUnknown )
            {
                break;
            }
        }

        if ( battleType != BattleType.BTUnknown )
        {
            Session.Instance.Scenes.GoToWorldMap( battleType );
        }
    }

    /// <summary>
    /// Opens the join dialog once alliances are unlocked, and otherwise sends the player to the
    /// alliance map.
    /// </summary>
    public void PromptJoinKingdom()
    {
        if ( AllianceUtils.AreAlliancesUnlocked() )
        {
            JoinAllianceDialog.Show();
        }
        else
        {
            Session.Instance.Scenes.GoToAllianceMap();
        }
    }
}
