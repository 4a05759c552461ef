/*
 * Base world session with empty coroutine hooks for view loading, arrival and departure; at
 * session end it goes home or to the last attack. It keeps a debug log with the tick, the random
 * Count and the last unique index added to each line. Interaction lines start with '#' so that
 * StripNonDeterministicLog can remove them. The protected battle tasks show the intro, wait on it
 * and on ads, then run the camera intro before setting the HUD.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;
using com.torvinex.wolf.net;
using comms;
using com.torvinex.wolf.commands;
using System;
using System.Text;
using System.Text.RegularExpressions;

public class WorldSession : TileWorldComponent
{
    private int interactionLogCount = 0;
    /// <summary>
    /// After 128 interaction entries, one '#capped' line is added and later interaction calls are
    /// dropped.
    /// </summary>
    private const int MAX_INTERACTION_LOG_COUNT = 128;
    private StringBuilder debugLog = new StringBuilder();
    /// <summary>
    /// When false, messages still go to the tileworld channel but are not stored in debugLog, and
    /// out-of-engine calls are not reported.
    /// </summary>
    public bool CanRecordLogs = true;

    private BattleIntroScreen introScreen = null;
    private float introShownTime = 0f;

    public WorldSession()
    {
    }

    public virtual IEnumerator OnBeforeWorldViewLoaded()
    {
        yield break;
    }

    public virtual IEnumerator OnAfterWorldViewLoaded(WorldView worldView)
    {
        yield break;
    }

    public virtual IEnumerator OnWorldViewArrival(WorldView worldView, SceneFlightPlan flightPlan)
    {
        yield break;
    }

    public virtual IEnumerator OnWorldViewDepature(WorldView worldView, SceneFlightPlan flightPlan)
    {
        yield break;
    }

    public virtual void OnEndOfSession()
    {
        Session.Instance.Scenes.GoToHomeOrLastAttack();
    }

    public void RecordLog(string format, params object[] objs)
    {
        if (World != null && World.WithinEngine)
        {
            DoRecordLog(format, objs);
        }
        else
        {
            if (CanRecordLogs)
            {
                Logger.Error(51, "Trying to record log from outside TileWorld engine.");
            }
        }
    }

    public void RecordInteractionLog(string format, params object[] objs)
    {
        if (interactionLogCount < MAX_INTERACTION_LOG_COUNT)
        {
            interactionLogCount++;
            // The '#' prefix marks interaction lines so StripNonDeterministicLog can remove them.
            if (World != null)
                DoRecordLog("#" + format + " w" + Mathf.Abs(World.Factory.GetLastWeakIndex()), objs);
            else
                DoRecordLog("#" + format, objs);
            if (interactionLogCount == MAX_INTERACTION_LOG_COUNT)
            {
                DoRecordLog("#capped");
            }
        }
    }

    private void DoRecordLog(string format, params object[] objs)
    {
        string message = string.Format(format, objs);
        if (World != null)
        {
            // Before initialisation, uint.MaxValue is cast to int, so the tick shows as -1.
            int tickNumber = (int)(World.Initialised ? World.TickNumber : uint.MaxValue);
            if (World.BattleDirector != null)
            {
                // For example, tick 120, random Count 37, index 55 and 40 percent destruction give
                // " @120 s37 i55 d40". The d part appears only when a BattleDirector exists.
                message += string.Format(" @{0} s{1} i{2} d{3}", tickNumber, World.Random.Count, World.Factory.GetLastUniqueIndex(), World.BattleDirector.GetDestructionDonePercent());
            }
            else
            {
                message += string.Format(" @{0} s{1} i{2}", tickNumber, World.Random.Count, World.Factory.GetLastUniqueIndex());
            }
        }
        if (CanRecordLogs)
        {
            debugLog.AppendLine(message);
        }
        Logger.InfoCh("tileworld", message);
    }

    public string GetDebugLog()
    {
        return debugLog.ToString();
    }

    public static string StripNonDeterministicLog(string log)
    {
        // Removes each line that starts with '#' along with the newline before it. A '#' line at
        // the very start of the log has no newline before it and is kept.
        return Regex.Replace(log, @"\n#.*", string.Empty);
    }

    protected IEnumerator BeforeBattleViewLoadedTask()
    {
        Sound.SwitchMusic(Sound.Music.TroopSelect);
        // No intro is shown when scouting comes first. Otherwise the task waits until the intro
        // reports Finished or becomes null.
        if (World.BattleSetup.BattleIntro && !ShouldStartWithScoutingView())
        {
            introShownTime = Time.realtimeSinceStartup;
            introScreen = BattleIntroScreen.Show(World.BattleSetup);
            while (introScreen != null && !introScreen.Finished)
                yield return null;
        }
    }

    protected IEnumerator AfterBattleViewLoadedTask(WorldView worldView)
    {
        yield return worldView.InitBattle();
        // Without an intro the HUD is set at once. With an intro it is only preloaded here and set
        // at the end of BattleIntroSequence.
        if (!World.BattleSetup.BattleIntro)
        {
            SetupHud();
            // Allow some action in the troop select mode
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            SetupHud(preload: true);
            if (introScreen != null)
            {
                // The minimum display time counts from when the intro was shown, so view loading
                // time already counts toward it.
                float timeSinceIntro = Time.realtimeSinceStartup - introShownTime;
                while (!introScreen.Skipped && timeSinceIntro < introScreen.MinimumDisplayTime)
                {
                    timeSinceIntro += Time.deltaTime;
                    yield return null;
                }

                // Waits for any video confirmation and pending ad result before removing the video
                // button.
                while (introScreen.IsConfirmingVideo)
                    yield return null;

                while (Session.Instance.VideoAds.IsAwaitingResult)
                    yield return null;

                introScreen.RemoveVideoButton();

                if (introScreen.WasVideoWatched)
                    yield return new WaitForSeconds(introScreen.VideoResultDisplayTime);

                introScreen.FadeOut();
            }
            // Allow some action in the troop select mode
            yield return new WaitForSeconds(0.1F);

            // Runs as a separate coroutine on the view, so this task returns without waiting for
            // the camera intro.
            worldView.StartCoroutine(BattleIntroSequence(worldView));
        }
    }

    private IEnumerator BattleIntroSequence(WorldView worldView)
    {
        TileEntity castle = World.DefensiveOwner.Castle;
        WorldView view = WorldView.Current;
        if (castle != null && view)
        {
            IsoCamera cam = view.Camera;
            Vector3 pos = castle.CenterPosition;
            cam.FieldOfView = cam.minZoom;
            // The zoom animates 60% of the way from min to max over 2 seconds; for example, min 20
            // and max 60 give 44.
            float targetZoom = Mathf.Lerp(cam.minZoom, cam.maxZoom, 0.6F);
            cam.AnimateFOV(targetZoom, 2.0F);
            cam.HardPanToPosition(pos.x, pos.y, 0F);
        }
        yield return new WaitForSeconds(1F);
        SetupHud();
    }

    void SetupHud(bool preload = false)
    {
        if (ShouldStartWithScoutingView())
            World.DisplayBridge.SetHud(HudType.Scout, preload: preload);
        else
            World.DisplayBridge.SetHud(HudType.Battle, preload: preload);
    }

    private bool ShouldStartWithScoutingView()
    {
        BattleWorldSetup setup = Setup as BattleWorldSetup;
        return setup != null && setup.ScoutBeforePayForBattle;
    }

    public virtual void OnSoutingSelectToBattle()
    {
        Resource costToBattle = World.BattleSetup.GetCostToBattle();
        // With a cost, the battle HUD is set only if Requirements.Act reports success; with no
        // cost it is set at once.
        if (ConfigUtils.HasCost(costToBattle))
        {
            Requirements.Act(costToBattle, (requirementResult) =>
            {
                if (requirementResult.Success)
                    World.DisplayBridge.SetHud(HudType.Battle);
            });
        }
        else
        {
            World.DisplayBridge.SetHud(HudType.Battle);
        }
    }
}
