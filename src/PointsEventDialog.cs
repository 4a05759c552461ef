/*
 * Dialog that shows one points event as a set of tabs and keeps them up to date. ShowEvent loads
 * the dialog prefab and calls Setup. Setup sets the title, builds tabs for the event's features,
 * enables them based on event progress and alliance membership, picks a starting tab and starts a
 * polling coroutine. The coroutine reloads the event when the live config version changes or a
 * scheduled change time passes, and then refreshes only the active tab. Each tab switch re-runs
 * the enabling, and re-enabling the dialog refreshes it at once and restarts polling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.torvinex.wolf.liveconfig;
using UnityEngine;

public class PointsEventDialog : BaseDialog
{
    /// <summary>
    /// Each value is also the index into tabButtons and tabContents, so those inspector lists must
    /// follow this order.
    /// </summary>
    public enum Tabs
    {
        Leaderboard,
        Rewards,
        Members,
        Detail,
        Progress
    }

    [SerializeField] private SATabbedUI tabs;
    [SerializeField] private List<ButtonSymbol> tabButtons;
    [SerializeField] private List<GameObject> tabContents;
    [SerializeField] private UILabel descriptionLabel;

    private PointsEvent pointsEvent;

    /// <summary>
    /// Returns null when the lookup finds no event for the current server time.
    /// </summary>
    public static BaseDialog Show()
    {
        long timeStamp = ServerTime.Instance.GetCurrentTimeLong();
        PointsEvent eventData = PointsEventExtension.GetVisibleLeaderboardOrTotaliserEvent( timeStamp );

        if ( eventData != null )
        {
            return ShowEvent( eventData);
        }

        return null;
    }

    /// <summary>
    /// Returns null if the prefab named in the UI config does not load or cannot be added as a
    /// dialog.
    /// </summary>
    public static BaseDialog ShowEvent( PointsEvent eventData )
    {
        var content = ( GameObject )ResourceLoader.Instance.Load( Config.Shared.uiConfig.totaliserDialog );

        if ( content != null )
        {
            var dialog = RootUI.AddDialogPrefab<PointsEventDialog>( content );
            if ( dialog != null )
            {
                dialog.Setup( eventData );
                return dialog;
            }
        }

        return null;
    }

    private void Setup(PointsEvent eventData)
    {
        pointsEvent = eventData;
        // OnDestroy removes this handler again.
        tabs.TabChanged += HandleTabChanged;
        if (Dialog)
        {
            string title = Lang.Tran(pointsEvent.eventName);
            if (pointsEvent.liveStatus == LiveStatus.Staging)
            {
                title = "<STAGING>" + title;
            }
            Dialog.Title = title;
        }
        long timeStamp = ServerTime.Instance.GetCurrentTimeLong();
        SetupTabs(timeStamp);
        UpdateTabsEnabled(timeStamp);
        SelectDefaultTab(timeStamp);

        // With at most one tab, the tab buttons are hidden and the label shows the event
        // description instead. With more tabs, the label is cleared.
        int count = tabs.Tabs.Count;
        if ( count <= 1 )
        {
            for ( int i = 0; i < count; i++ )
            {
                ButtonSymbol tab = tabs.Tabs[ i ];
                GameObjectUtils.SetActiveIfExists( tab, false );
            }

            PopulateUtil.Populate( descriptionLabel, Lang.Tran( pointsEvent.eventDescription ) );
        }
        else
        {
            PopulateUtil.Populate( descriptionLabel, string.Empty );
        }
        StartCoroutine( RefreshIfRequired() );
    }

    /// <summary>
    /// Reloads the event by id from live config, and closes the dialog if the event is gone. Only
    /// the active tab is refreshed. The other tabs keep the data they got when they were added.
    /// </summary>
    private void Refresh(long timeStamp)
    {
        pointsEvent = Config.LiveConfig.GetPointsEventById( pointsEvent.id );

        if ( pointsEvent == null )
        {
            Close();
            return;
        }

        UpdateTabsEnabled(timeStamp);

        GameObject tabContent = tabs.TabContents[tabs.ActiveTabIndex];

        PointsEventDialogTab tab = tabContent.GetComponent<PointsEventDialogTab>();

        if ( tab != null )
        {
            tab.Refresh( pointsEvent, timeStamp );
        }
    }

    private void OnDestroy()
    {
        tabs.TabChanged -= HandleTabChanged;
    }

    /// <summary>
    /// Each pass waits until the next event change time, clamped to between 1 and 10 seconds, or 10
    /// seconds when there is no change time. For example, a change 25 seconds away waits 10
    /// seconds, and one 0.3 seconds away or already past waits 1 second.
    /// </summary>
    private IEnumerator RefreshIfRequired()
    {
        string oldVersion = Config.LiveConfig.GetVersion();
        DateTime oldServerTime = ServerTime.Instance.GetCurrentTime();
        DateTime? nextChangeTime = pointsEvent.GetNextChangeTime(oldServerTime);

        while (true)
        {
            float nextCheckDelay = 10f;

            if ( nextChangeTime != null )
            {
                nextCheckDelay = (float)( nextChangeTime.Value - oldServerTime ).TotalSeconds;
            }

            nextCheckDelay = Mathf.Clamp( nextCheckDelay, 1f, 10f );

            yield return new WaitForSeconds( nextCheckDelay );

            bool doRefresh = false;
            string newVersion = Config.LiveConfig.GetVersion();
 
            if ( oldVersion != newVersion )
            {
                doRefresh = true;
            }

            DateTime newServerTime = ServerTime.Instance.GetCurrentTime();

            // Once the change time has passed, the next one is worked out from the new time, so
            // later passes wait for the following change.
            if ( (nextChangeTime != null) && (newServerTime > nextChangeTime) )
            {
                nextChangeTime = pointsEvent.GetNextChangeTime(newServerTime);
                doRefresh = true;
            }

            if ( doRefresh )
            {
                long newServerTimeLong = DateUtils.DateTimeToUnixMSTimestamp( newServerTime );
                Refresh( newServerTimeLong );
            }

            // Both values carry into the next pass, so each check is compared with the one before
            // it.
            oldServerTime = newServerTime;
            oldVersion = newVersion;
        }
    }

    /// <summary>
    /// Only Setup sets pointsEvent, so this does nothing on an enable that comes before Setup.
    /// Unity stops a behaviour's coroutines when its object is deactivated, so polling restarts
    /// here, but only if Refresh still found the event.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        if ( pointsEvent != null )
        {
            long timeStamp = ServerTime.Instance.GetCurrentTimeLong();
            Refresh( timeStamp );

            if ( pointsEvent != null )
            {
                StartCoroutine( RefreshIfRequired() );
            }
        }
    }

    /// <summary>
    /// Tabs appear in the order of these calls: Progress or Detail first, then Leaderboard and
    /// Rewards, then Members. For example, a kingdom event with a totaliser and a leaderboard,
    /// opened without an alliance, gets Detail, Leaderboard, Rewards and Members, because kingdom
    /// events need an alliance for Progress.
    /// </summary>
    private void SetupTabs( long timeStamp )
    {
        tabs.ClearAllTabs();

        foreach ( ButtonSymbol button in tabButtons )
        {
            button.gameObject.SetActive( false );
        }

        foreach ( GameObject content in tabContents )
        {
            content.SetActive( false );
        }

        if ( pointsEvent.hasTotaliser
          && ( pointsEvent.eventType != LeaderboardEventType.Kingdom
            || Session.Instance.Profile.Alliance != null ) )
        {
            AddTab( Tabs.Progress, timeStamp );
        }
        else
        {
            AddTab( Tabs.Detail, timeStamp );
        }

        if ( pointsEvent.hasLeaderboard )
        {
            AddTab( Tabs.Leaderboard, timeStamp );
            AddTab( Tabs.Rewards, timeStamp );
        }

        if ( pointsEvent.eventType == LeaderboardEventType.Kingdom )
        {
            if ( pointsEvent.hasLeaderboard || pointsEvent.hasTotaliser )
            {
                AddTab( Tabs.Members, timeStamp );
            }
        }

        tabs.ResizeTabsToFit();
    }

    /// <summary>
    /// Leaderboard needs the event to have started, and Members also needs an alliance. No other
    /// tab is disabled here. Afterwards the current tab index is set again, and the active button
    /// goes through DisableUsingPressedState.
    /// </summary>
    private void UpdateTabsEnabled( long timeStamp )
    {
        bool eventStarted = pointsEvent.IsStarted( timeStamp );
        bool hasAlliance = Session.Instance.Profile.Alliance != null;

        SetTabEnabled( Tabs.Leaderboard, eventStarted );
        SetTabEnabled( Tabs.Members, eventStarted && hasAlliance );

        tabs.SetActiveTab( tabs.ActiveTabIndex );

        ButtonSymbol button = tabs.ActiveTab;

        if ( button != null )
        {
            button.DisableUsingPressedState();
        }
    }

    /// <summary>
    /// A tab with a missing button or missing content is skipped. Content that has a dialog tab
    /// component is populated as soon as it is added.
    /// </summary>
    private void AddTab( Tabs tab, long timeStamp )
    {
        ButtonSymbol button;
        GameObject content;

        if ( GetTab( tab, out button, out content ) )
        {
            button.gameObject.SetActive( true );
            tabs.AddTab( button, content );

            var tabUi = content.GetComponent<PointsEventDialogTab>();

            if ( tabUi != null )
            {
                tabUi.Populate( this, pointsEvent, timeStamp );
            }
        }
    }

    /// <summary>
    /// Returns false when either list is too short for the enum index or either entry is null.
    /// </summary>
    private bool GetTab( Tabs tab, out ButtonSymbol button, out GameObject content )
    {
        button = null;
        content = null;
        int index = ( int )tab;

        if ( tabButtons.Count > index && tabContents.Count > index )
        {
            button = tabButtons[index];
            content = tabContents[index];
            return ( button != null ) && ( content != null );
        }

        return false;
    }

    private void SetTabEnabled( Tabs tab, bool enabled )
    {
        int index = ( int )tab;

        if ( tabButtons.Count > index )
        {
            ButtonSymbol button = tabButtons[ index ];

            if ( button != null )
            {
                button.Enabled = enabled;
            }
        }
    }

    /// <summary>
    /// Totaliser events open on Progress, or on Detail if Progress was not added. Other events open
    /// on Detail until they start. After the start, Leaderboard is chosen only if the event is
    /// active and was already marked seen before this call, so the first visit after the start
    /// still opens on Detail.
    /// </summary>
    private void SelectDefaultTab( long timeStamp )
    {
        if ( pointsEvent.hasTotaliser )
        {
            if ( pointsEvent.IsStarted( timeStamp ) )
            {
                PointsEventButton.SetPointsEventSeen( pointsEvent );
            }

            if ( !SelectTab( Tabs.Progress ) )
            {
                SelectTab( Tabs.Detail );
            }
        }
        else if ( !pointsEvent.IsStarted(timeStamp) )
        {
            SelectTab( Tabs.Detail );
        }
        else
        {
            bool eventHasBeenSeen = PointsEventButton.HasPointsEventBeenSeen( pointsEvent );
            PointsEventButton.SetPointsEventSeen( pointsEvent );

            if ( pointsEvent.IsActive(timeStamp) && eventHasBeenSeen )
            {
                SelectTab( Tabs.Leaderboard );
            }
            else
            {
                SelectTab( Tabs.Detail );
            }
        }
    }

    /// <summary>
    /// A tab's position in the tab strip can differ from its enum value, so the index is looked up.
    /// A tab that was never added returns false.
    /// </summary>
    private bool SelectTab( Tabs tab )
    {
        ButtonSymbol button;
        GameObject content;

        if ( GetTab( tab, out button, out content ) )
        {
            int index = tabs.Tabs.IndexOf( button );

            if ( index >= 0 )
            {
                SelectTabIndex( index );
                return true;
            }
        }

        return false;
    }

    private void SelectTabIndex( int index )
    {
        tabs.SetActiveTab( index );
    }

    /// <summary>
    /// Every tab switch re-checks which tabs are enabled at the current server time.
    /// </summary>
    private void HandleTabChanged( int index )
    {
        long timeStamp = ServerTime.Instance.GetCurrentTimeLong();
        UpdateTabsEnabled(timeStamp);
    }
}
