/*
 * Runs the post-battle result dialog. Show loads the prefab and hands it the finished world. Start
 * does nothing unless World was set; when it was, Start pauses the world, finds the battle
 * director and activates the matching result section. It then builds extra pages under one
 * container for resource-drop events, points events, a guardian season and a record streak. Page
 * navigation lays the pages out one screen width apart, starts an auto-scroll, and snaps to a page
 * with a tween after a drag, an arrow click or a page selection. The footer shows either normal or
 * video-ad buttons, and a rate prompt may be queued once per app session after a win.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Holoville.HOTween;
using com.torvinex.wolf.config;
using com.torvinex.wolf.liveconfig;

public class BattleResultScreen : BaseDialog
{
    /// <summary>
    /// Seconds before the first auto-scroll step and between later steps; it also sets each
    /// points-event page's delay.
    /// </summary>
    private
    const float AutoScrollWaitTime = 1.5f;

    [SerializeField]
    private BattleResultSection alwaysSection;
    [SerializeField]
    private BattleResultSection[] battleTypeSections;
    [SerializeField]
    private GameObject ButtonsHolder;
    [SerializeField]
    private GameObject VideoButtonsHolder;
    [SerializeField]
    private ButtonSymbol replayButton;
    [SerializeField]
    private Transform pageContainer;
    [SerializeField]
    private ResourceDropBattleResultPage eventPagePrefab;
    [SerializeField]
    private PointsEventBattleResultPage pointsEventPagePrefab;
    [SerializeField]
    private GuardianSeasonBattleResultPage guardianSeasonResultPrefab;
    [SerializeField]
    private GameObject recordStreakPagePrefab;
    [SerializeField]
    private ButtonSymbol prevButton;
    [SerializeField]
    private ButtonSymbol nextButton;
    [SerializeField]
    private PaginationIconHolder paginationHolder;

    /// <summary>
    /// Assigned by Show; Start reads it.
    /// </summary>
    private TileWorld World;
    private BattleDirector director;

    /// <summary>
    /// Set only when there is more than one page, and used to place, snap and tween pages.
    /// </summary>
    private float pageWidth;
    /// <summary>
    /// The last index given to ScrollToPage.
    /// </summary>
    private int pageIndex;
    /// <summary>
    /// Handle of the running auto-scroll coroutine, or null once it is stopped.
    /// </summary>
    private Coroutine autoScroll;
    /// <summary>
    /// Set when a drag ends and cleared by Update after the scroll momentum has died down.
    /// </summary>
    private bool dragDone;

    /// <summary>
    /// Static, so it lasts across dialog instances for the whole app session.
    /// </summary>
    private static bool haveAskedToRateThisAppSession = false;

    protected override void Start()
    {
        base.Start();

        if (World != null)
        {
            World.Paused = true;
            if (WorldView.Current)
            {
                WorldView.Current.SetTickRateNow(1);
            }
            // The director must be found here, because the section and page builders below read
            // it.
            director = World.FindComponent<BattleDirector>();

            // Pages are created before SetupPageNavigation, which counts the container's children.
            // Creation order also matters, because each points-event delay depends on how many
            // pages already exist.
            SetupProperSections();
            CreateEventPages();
            CreatePointsEventPages();
            TryCreateGuardianSeasonPage();

            SetupStreakRecordPage();
            SetupPageNavigation();

            //We only want them to have 1 simple rewards, so disable repay button.
            if (World.Setup is CampaignWorldSetup && replayButton)
            {
                replayButton.Disable();
            }

            if (Session.Exists && Session.Instance.Profile != null)
            {
                // A missing tutorial-finished switch keeps replay disabled.
                var dict = Config.Shared.GetPlayerSwitcheById("tutorialfinished");
                if (dict == null)
                {
                    //replay button disabled until player reaches tutorial completion benchmark and is served config getPlayerSwitches.
                    if (replayButton)
                        replayButton.Disable();
                }
            }

            if (director.UserWon)
            {
                TryShowRateGamePrompt();
                TryAskForPushNotification();
            }

            // Video buttons replace the normal ones only for a won PvP battle when ads are on and
            // a post-battle ad can be watched.
            var showVideo = VideoAds.AreVideoAdsEnabled()
                && World.Setup.GetBattleType() == BattleType.BTPvP
                && director.UserWon
                && Session.Instance.VideoAds.CanWatchAd(VideoAds.SourceTypes.PostBattle);
            if (showVideo)
            {
                GameObjectUtils.SetActiveIfExists(ButtonsHolder, false);
                GameObjectUtils.SetActiveIfExists(VideoButtonsHolder, true);
            }
            else
            {
                GameObjectUtils.SetActiveIfExists(ButtonsHolder, true);
                GameObjectUtils.SetActiveIfExists(VideoButtonsHolder, false);
            }
        }
    }

    protected override void Update()
    {
        base.Update();

        // After a drag, the page snap waits until the horizontal momentum falls below 0.5, then
        // zeroes the momentum so it stops fighting the tween.
        if (dragDone)
        {
            var scrollBar = pageContainer.GetComponent<UIScrollView>();
            if (scrollBar.currentMomentum.x < 0.5f)
            {
                scrollBar.currentMomentum = Vector3.zero;

                SelectNearestPage();
                dragDone = false;
            }
        }
    }

    /// <summary>
    /// Clears the drag callbacks so the scroll view keeps no delegates pointing into this destroyed
    /// dialog.
    /// </summary>
    private void OnDestroy()
    {
        if (pageContainer != null)
        {
            var scrollBar = pageContainer.GetComponent<UIScrollView>();
            if (scrollBar != null)
            {
                scrollBar.onDragStarted = null;
                scrollBar.onDragFinished = null;
            }
        }
    }

    public void BackgroundTapped()
    {
        Debug.Log("skipping");
    }

    /// <summary>
    /// Activates only the first section whose type matches the battle, sets it up and returns it,
    /// or returns null. Every other non-null section, a duplicate match included, is turned off.
    /// </summary>
    BattleResultSection SetupProperSections()
    {
        BattleResultSection.EBattleType type = BattleResultSection.GetBattleType(director);
        BattleResultSection ret = null;
        foreach (BattleResultSection brs in battleTypeSections)
        {
            if (brs)
            {
                bool active = ret == null && brs.battleType == type;
                brs.gameObject.SetActive(active);
                if (active)
                {
                    ret = brs;
                    brs.Setup(director);
                }
            }
        }
        return ret;
    }

    private void CreateEventPages()
    {
        if (pageContainer == null || eventPagePrefab == null)
        {
            return;
        }

        director = World.FindComponent<BattleDirector>();
        // Only a winning attacker gets event pages.
        if (director.UserOnDefense || !director.AttackerWon)
        {
            return;
        }

        if (World.Setup is ReplayWorldSetup)
        {
            return;
        }

        PVPWorldSetup pvpSetup = World.Setup as PVPWorldSetup;
        if (pvpSetup == null)
        {
            return;
        }

        // Events are looked up at the battle's start time rather than at the current time.
        ulong battleTime = ResourceDropEventUtils.GetBattleStartTimeFromSetup(pvpSetup);

        var resourceList = World.Setup.GetAttackerRewardResourcesForDisplay(true, true);
        StoredResources resourceDict = new StoredResources();
        resourceDict.Add(resourceList);
        resourceList = resourceDict.GetList();

        foreach (var resource in resourceList)
        {
            var pointsEvent = ResourceDropEventUtils.GetCurrentEventForResource(resource.type, battleTime);
            // Kingdom events need the player to be in an alliance.
            if (pointsEvent != null && (pointsEvent.eventType != LeaderboardEventType.Kingdom || Session.Instance.Profile.Alliance != null))
            {
                GameObject page = (GameObject)ResourceLoader.Instantiate(eventPagePrefab.gameObject);
                ResourceDropBattleResultPage eventPage = page.GetComponent<ResourceDropBattleResultPage>();
                eventPage.Setup(pointsEvent, resource.amount);

                // The position is reset here; SetupPageNavigation places the page later.
                Transform tr = page.transform;
                tr.parent = pageContainer;
                tr.localPosition = Vector3.zero;
                tr.localScale = Vector3.one;
                tr.localRotation = Quaternion.identity;
            }
        }
    }

    private void CreatePointsEventPages()
    {
        if (pageContainer == null || pointsEventPagePrefab == null)
        {
            return;
        }

        director = World.FindComponent<BattleDirector>();
        if (director.UserOnDefense || !director.AttackerWon)
        {
            return;
        }

        if (World.Setup is ReplayWorldSetup)
        {
            return;
        }

        PVPWorldSetup pvpSetup = World.Setup as PVPWorldSetup;
        if (pvpSetup == null)
        {
            return;
        }

        // Scores map an event id to a pair holding the score before and after the battle.
        var scores = director.GetCachedPointsEventScores();
        if (scores == null) { return; }

        long battleTime = (long)ResourceDropEventUtils.GetBattleStartTimeFromSetup(pvpSetup);
        PointsEvent[] activeEvents = PointsEventExtension.GetAllActiveEvents(battleTime);
        foreach (PointsEvent pointsEvent in activeEvents)
        {
            if (pointsEvent.eventType == LeaderboardEventType.Kingdom && Session.Instance.Profile.Alliance == null)
            {
                continue;
            }

            int[] score;
            if (scores.TryGetValue(pointsEvent.id, out score))
            {
                int beforeScore = score[0];
                int afterScore = score[1];

                // A page is added only when the score rose and the event was not already fully
                // collected at the earlier score.
                if (afterScore > beforeScore && !PointsEventBattleResultPage.IsAllCollected(pointsEvent, beforeScore))
                {
                    GameObject page = (GameObject)ResourceLoader.Instantiate(pointsEventPagePrefab.gameObject);
                    PointsEventBattleResultPage eventPage = page.GetComponent<PointsEventBattleResultPage>();
                    // Page i is reached by AutoScroll at AutoScrollWaitTime × (i + 1) seconds, so
                    // with one existing page this delay is 1.5 × 2 = 3 s, matching the moment the
                    // page comes into view.
                    eventPage.Setup(pointsEvent, beforeScore, afterScore, AutoScrollWaitTime * (pageContainer.childCount + 1), battleTime);

                    Transform tr = page.transform;
                    tr.parent = pageContainer;
                    tr.localPosition = Vector3.zero;
                    tr.localScale = Vector3.one;
                    tr.localRotation = Quaternion.identity;
                }
            }
        }
    }

    private void TryCreateGuardianSeasonPage()
    {
        // The feature flag resolves to false when it is unset.
        if (pageContainer == null || guardianSeasonResultPrefab == null || !Config.Features.guardianSeasonBattleResultUpdate.Resolve(false))
        {
            return;
        }

        // If we're not an attacker or we're not a Guardian battle, don't do anything.
        var pvpWorldSetup = World.Setup as PVPWorldSetup;
        // The season page is only for an attacker in a guardian battle.
        if (director == null || director.UserOnDefense ||
            pvpWorldSetup == null || pvpWorldSetup.GetBattleType() != BattleType.BTGuardian)
        {
            return;
        }

        UserGuardianMode userGuardianMode = UserProfile.Current.GuardianMode;
        PointsEvent pointsEvent = userGuardianMode.FindVisibleSeason();
        if (!userGuardianMode.IsEnrolled || pointsEvent == null || !pointsEvent.IsActive(ServerTime.NowMs))
        {
            return; // No ongoing guardian season event or we're not enrolled, so we shouldn't be here.
        }

        GameObject page = NGUITools.AddChild(pageContainer.gameObject, guardianSeasonResultPrefab.gameObject);
        GuardianSeasonBattleResultPage resultPage = page.GetComponent<GuardianSeasonBattleResultPage>();

        resultPage.Setup(World);
    }

    private void SetupStreakRecordPage()
    {
        var pvpWorldSetup = World.Setup as PVPWorldSetup;
        // Uses the same new-record rule as the streak info: a previous best above zero that the
        // current record streak exceeds.
        if (recordStreakPagePrefab && pvpWorldSetup != null && pvpWorldSetup.AdvancePvpBattleStage &&
            pvpWorldSetup.BestBattleStreak < Session.Instance.Profile.Records.BattleStreak &&
            pvpWorldSetup.BestBattleStreak > 0)
        {
            GameObject page = (GameObject)ResourceLoader.Instantiate(recordStreakPagePrefab);
            Transform tr = page.transform;
            tr.parent = pageContainer;
            tr.localPosition = Vector3.zero;
            tr.localScale = Vector3.one;
            tr.localRotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// With two or more pages, each page is placed at pageWidth × i; for a width of 1136 that gives
    /// 0, 1136 and 2272. Each page also gets a widget, a drag-scroll link and a box collider, so
    /// dragging anywhere on a page moves the scroll view. With one page or none, the arrows are
    /// hidden and scrolling is off.
    /// </summary>
    private void SetupPageNavigation()
    {
        var scrollView = pageContainer.GetComponent<UIScrollView>();

        if (pageContainer.childCount > 1)
        {
            if (paginationHolder != null)
            {
                paginationHolder.SetNumIcons(pageContainer.childCount);
            }
            GameObjectUtils.SetAllActive(true, prevButton, nextButton);

            // Converts screen pixels into UI units, so a page spans exactly one screen.
            var pixelAdjust = UIRoot.GetPixelSizeAdjustment(gameObject);
            pageWidth = Screen.width * pixelAdjust;

            var pageHeight = Screen.width * pixelAdjust;

            for (int i = 0; i < pageContainer.childCount; i++)
            {
                Transform tr = pageContainer.GetChild(i);
                tr.localPosition = new Vector3(pageWidth * i, 0, 0);

                if (scrollView != null)
                {
                    tr.gameObject.AddComponent<UIWidget>();
                    UIDragScrollView drag = tr.gameObject.AddComponent<UIDragScrollView>();
                    drag.scrollView = scrollView;

                    BoxCollider coll = tr.gameObject.AddComponent<BoxCollider>();
                    coll.size = new Vector3(pageWidth, pageHeight, 0);
                }
            }

            if (scrollView != null)
            {
                scrollView.onDragStarted = OnDragStarted;
                scrollView.onDragFinished = OnDragFinished;
                scrollView.InvalidateBounds();
            }

            SetActivePage(0);
            autoScroll = StartCoroutine(AutoScroll());
        }
        else
        {
            GameObjectUtils.SetAllActive(false, prevButton, nextButton);
            if (scrollView != null)
            {
                scrollView.enabled = false;
            }
        }
    }

    /// <summary>
    /// Stops auto-scroll and any running page tween so they do not fight the user's drag.
    /// </summary>
    private void OnDragStarted()
    {
        if (autoScroll != null)
        {
            StopCoroutine(autoScroll);
            autoScroll = null;
        }

        HOTween.Kill(pageContainer);

        dragDone = false;
    }

    private void OnDragFinished()
    {
        dragDone = true;
    }

    /// <summary>
    /// The container moves left as pages advance, so -x / pageWidth rounds to the nearest page. For
    /// example, x = -1700 with a width of 1136 gives 1.50, which rounds to 1; the result is then
    /// clamped to a valid index.
    /// </summary>
    private void SelectNearestPage()
    {
        int childCount = pageContainer.childCount;
        Vector3 currentLocalPosition = pageContainer.localPosition;

        int closestPage = Mathf.RoundToInt(-currentLocalPosition.x / pageWidth);
        closestPage = Mathf.Clamp(closestPage, 0, childCount - 1);

        ScrollToPage(closestPage);
    }

    /// <summary>
    /// The index is not clamped here; ScrollToPage disables the arrows at either end.
    /// </summary>
    public void NextPageClicked()
    {
        ScrollToPage(pageIndex + 1);

        if (autoScroll != null)
        {
            StopCoroutine(autoScroll);
            autoScroll = null;
        }
    }

    public void PrevPageClicked()
    {
        ScrollToPage(pageIndex - 1);

        if (autoScroll != null)
        {
            StopCoroutine(autoScroll);
            autoScroll = null;
        }
    }

    /// <summary>
    /// Replaces any running tween with a 0.25 s ease-in-out move of the container to x = -pageWidth
    /// × page. It then updates the arrows, the pagination icon and the active flags.
    /// </summary>
    public void ScrollToPage(int page)
    {
        HOTween.Kill(pageContainer);

        var parms = new TweenParms();
        parms.Ease(EaseType.EaseInOutQuad);

        Vector3 nextPos = pageContainer.localPosition;
        nextPos.x = -pageWidth * page;

        parms.Prop("localPosition", nextPos);
        HOTween.To(pageContainer, 0.25f, parms);
        pageIndex = page;

        if (prevButton != null)
        {
            prevButton.Enabled = pageIndex > 0;
        }
        if (nextButton != null)
        {
            nextButton.Enabled = pageIndex < pageContainer.childCount - 1;
        }
        if (paginationHolder != null)
        {
            paginationHolder.SetActiveIcon(page);
        }

        SetActivePage(page);
    }

    /// <summary>
    /// Only children that carry a BattleResultScreenPage are flagged, and only the one at the given
    /// index is set active.
    /// </summary>
    public void SetActivePage(int page)
    {
        int count = pageContainer.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform tr = pageContainer.GetChild(i);
            BattleResultScreenPage child = tr.GetComponent<BattleResultScreenPage>();
            if (child != null)
            {
                child.IsActive = (i == page);
            }
        }
    }

    /// <summary>
    /// Visits each page in turn, one every AutoScrollWaitTime seconds, and stops on the last page.
    /// The first step shows page 0 again after the initial wait.
    /// </summary>
    IEnumerator AutoScroll()
    {
        yield return new WaitForSeconds(AutoScrollWaitTime);
        int pieIndex = 0;
        while (pieIndex < pageContainer.childCount)
        {
            ScrollToPage(pieIndex);
            yield return new WaitForSeconds(AutoScrollWaitTime);
            pieIndex++;
        }
    }

    public void ReplayClicked()
    {
        // A defender gets the battle log instead of a replay.
        if (director.UserOnDefense)
        {
            BattleLogDialog.Show(true);
        }
        else
        {
            Replay();
        }
    }

    private void Replay()
    {
        var attackResult = World.Setup.PopulateToBattleResult(World);
        ReplayWorldSetup replaySetup;
        // When the current world is already a replay, its setup is reused.
        if (World.Setup is ReplayWorldSetup)
        {
            replaySetup = World.Setup as ReplayWorldSetup;
        }
        else
        {
            replaySetup = new ReplayWorldSetup(World.Setup.Layout, attackResult);
            var defenderTitanLevel = World.Setup.GetEffectiveDefenderTitanLevels();
            if (defenderTitanLevel != null)
            {
                replaySetup.SetOverrideDefenderTitanLevels(defenderTitanLevel);
            }

            // A cancelled replay makes this battle's world primary again and reopens the result
            // effects for it.
            var finalWorld = World;
            replaySetup.CancelledReplayOverride = () =>
            {
                TileWorld.Primary = World;
                BattleResultFXDialog.Show(finalWorld);
            };
        }

        Session.Instance.Scenes.GoToWorld(replaySetup);
    }

    public void HomeClicked()
    {
        if (director.Setup is PVPWorldSetup)
        {
            var pvpSetup = (PVPWorldSetup)director.Setup;

            if (director.UserWon)
            {
                // A win at a contest node against the defender on the alliance's last progress
                // node shows the king-defeated dialog, and the player goes home only when that
                // dialog ends.
                if (!string.IsNullOrEmpty(pvpSetup.ContestNodeId))
                {
                    var contestType = RelicUtils.GetContestTypeFromBattleSetup(pvpSetup);
                    var contest = Session.Instance.Contests.GetWarStage(contestType);
                    var allianceWarStats = contest.GetProgressOfAlliance(Session.Instance.Profile.Alliance.Id);
                    var defeatKingNode = allianceWarStats.nodes[allianceWarStats.nodes.Length - 1];
                    if (pvpSetup.Defender.Clide == defeatKingNode.clide)
                    {
                        var dialog = KingDefeatedDialog.CreateDialog(pvpSetup.Defender, contestType);
                        dialog.Ended = GoHome;
                        return;
                    }
                }
                // A completed daily campaign day shows its completion dialog first. If that dialog
                // cannot be shown, the player goes home at once.
                if (pvpSetup.GetBattleType() == BattleType.BTDailyCampaign)
                {
                    var progress = DailyCampaignUtils.GetProgressForDayIndex(pvpSetup.DailyCampaignDayIndex);
                    if (progress >= DailyCampaignUtils.GetCompleteCount())
                    {
                        var dcd = DailyCampaignDialog.ShowComplete(pvpSetup.DailyCampaignDayIndex);
                        if (dcd != null)
                        {
                            dcd.OnClickAction += GoHome;
                            return;
                        }
                    }
                }
            }
        }
        GoHome();
    }

    private void GoHome()
    {
        // Ends the world session before the dialog removes itself.
        World.WorldSession.OnEndOfSession();

        Destroy(gameObject);
    }

    private void TryShowRateGamePrompt()
    {
        var profile = Session.Instance.Profile;
        if (!AppUtils.HasRateGameURL() || profile.CastleLevel < Config.Globals.rateGameCastleLevel || profile.HasAlreadyRatedGame())
        {
            return;
        }

        int battleCountSinceDismissedTime = profile.Records.GetAttackCountSinceTime(profile.profileExtraTo.rateGameDismissedTime);
        // The prompt needs enough attacks since the last dismissal, and is queued at most once per
        // app session.
        if (battleCountSinceDismissedTime >= Config.Globals.rateGameBattleCount && !haveAskedToRateThisAppSession)
        {
            haveAskedToRateThisAppSession = true;
            Session.Instance.Queues.QueueCanvasUnique(ShowRateGamePrompt, SessionCallbackQueues.PRIORITY_MEDIUM);
        }
    }

    /// <summary>
    /// Left empty, so a background close does not close this dialog.
    /// </summary>
    public override void CloseFromBackground()
    {
    }

    public static void Show(TileWorld world)
    {          
        // The live config asset is used when present; otherwise the baked one is used.
        UnityAsset asset = Config.Shared.uiDialogMigration.BattleResult ?? Config.SharedBaked.uiDialogMigration.BattleResult;
        UnityEngine.Object prefab = ResourceLoader.Instance.Load(asset);
        BattleResultScreen battleResult = RootUI.AddDialogPrefab<BattleResultScreen>(prefab);
        // Set right after the prefab is added, so it is in place before Start runs.
        battleResult.World = world;
    }

    private static void ShowRateGamePrompt()
    {
        // Cancel records the dismissal; confirm records the rating and opens the rating page.
        var buttons = new Dictionary<string, Action>
        {
            {Lang.Tran("rate-game-cancel", "No, thanks!"), Session.Instance.Profile.DismissRateGame},
            {Lang.Tran("rate-game-confirm", "Sure!"), () =>
                {
                    Session.Instance.Profile.ConfirmRateGame();
                    AppUtils.GoToRateGameURL();
                }
            }
        };

        var data = new BasicDialog.DialogData("title-headline-1")
        {
            Title = Lang.Tran("rate-game-title", "Rate Us!"),
            Headline = Lang.HasTran("rate-game-headline-" + EnvironmentPrefs.environment) ? Lang.Tran("rate-game-headline-" + EnvironmentPrefs.environment) : Lang.Tran("rate-game-headline", "Love Rival Kingdoms?"),
            Body = Lang.Tran("rate-game-desc"),
            Buttons = buttons
        };

        BasicDialog.Show(data);
    }

    public static void TryAskForPushNotification()
    {
    }

    private static void ShowAskForPushNotification()
    {
        PushNotificationUtils.AskForPushNotification();
    }

    /// <summary>
    /// Once the video chest is opened, the normal buttons come back.
    /// </summary>
    public void WatchVideo()
    {
        ChestDialog.ShowVideoChest(VideoAds.SourceTypes.PostBattle);
        GameObjectUtils.SetActiveIfExists(ButtonsHolder, true);
        GameObjectUtils.SetActiveIfExists(VideoButtonsHolder, false);
    }
}
