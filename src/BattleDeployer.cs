/*
 * Turns presses and releases on the squad and spell bars into deployments during a battle. Start
 * subscribes to the director's stage changes and to both bars' ButtonPressed events, and gives the
 * camera a callback that refuses drags while a deploy button is held. A press makes that button
 * the dragging button and collects its radius views. A release while one is held turns the pointer
 * position into a tile and asks the button to deploy there. The radius view list is shared state:
 * a change of dragging button, a Finished stage or a successful deploy notifies its views, and the
 * first and last also clear it.
 */
using com.torvinex.wolf;
using com.torvinex.wolf.comms;
using com.torvinex.wolf.config;
using FullInspector;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleDeployer : WorldDependent
{
    public BattleSpellsBar SpellsBar;
    public BattleSquadsBar SquadsBar;
    public GameObject DeployTip;
    public BooleanSwitcher BattleInProgressSwitcher;

    /// <summary>
    /// The button the player is currently holding; while it is set, IsoCameraDraggable refuses
    /// camera drags.
    /// </summary>
    BattleDeployButton DraggingDeployButton;
    BattleDirector director;
    BattleHud hud;
    /// <summary>
    /// Filled by the dragging button's AddRadiusView. Entries can be destroyed Unity objects, so
    /// every loop tests each view before calling it.
    /// </summary>
    List<DeployRadiusView> deployRangeViews = new List<DeployRadiusView>();
    /// <summary>
    /// Caches the last state applied to the renderers, so UpdateRenderersEnabled only walks the
    /// children when that state flips; starting at true means a hidden hud turns them off on the
    /// first Update.
    /// </summary>
    bool showingRenderers = true;

    private void Start()
    {
        hud = GetComponent<BattleHud>();
        director = World.FindComponent<BattleDirector>();
        director.StageChanged += HandleStageChanged;

        if (WorldView.Current)
            WorldView.Current.Camera.IsDraggableHandle = IsoCameraDraggable;
        if (SquadsBar)
            SquadsBar.ButtonPressed += OnDeployButtonPress;
        if (SpellsBar)
            SpellsBar.ButtonPressed += OnDeployButtonPress;

        // Applies the current stage once, since the event handler only runs on later changes.
        HandleStageChanged(director.Stage);
    }

    private void Update()
    {
        UpdateRenderersEnabled();

        if (DeployTip && director != null) {
            // The tip shows only while the battle has not started, no prompt overlay is current
            // and the tutorial is unfinished; for example, a tutorial prompt on screen hides it.
            bool show = director.Stage == BattleDirectorStage.NotStarted;
            if (show) {
                show = Session.Exists && Session.Instance.Prompts != null && Session.Instance.Prompts.GetCurrent() == null;
                show &= !UserProfile.Current.Info.TutorialFinished;
            }
            DeployTip.SetActive(show);
        }
    }

    /// <summary>
    /// Since BattleDeployer lives in its own NGUI panel with it's own depth clipping, I need to manually show/hide 
    /// renderers based on the actual visiblity of the BattleHud.
    /// </summary>
    private void UpdateRenderersEnabled()
    {
        if (hud)
        {
            // Renderers turn on only above 0.8 of the hud's visibility animation; at 0.8 or below
            // they are switched off.
            bool shouldShow = hud.VisiblityAnimation > 0.8f;
            if (showingRenderers != shouldShow)
            {
                showingRenderers = shouldShow;
                // Passing true includes inactive children, so renderers under disabled objects
                // already hold the right state when they are re-enabled.
                foreach (Renderer render in GetComponentsInChildren<Renderer>(true))
                    render.enabled = shouldShow;
            }
        }
    }

    private void HandleStageChanged(BattleDirectorStage stage)
    {
        if (BattleInProgressSwitcher)
        {
            BattleInProgressSwitcher.SetSwitch(stage != BattleDirectorStage.NotStarted);
        }

        switch (stage)
        {
            case BattleDirectorStage.Started:
                // Daily campaign battles skip saving; every other battle type stores the world's
                // setup in the profile's troops once it starts.
                if (director.Setup.GetBattleType() != BattleType.BTDailyCampaign)
                    Session.Instance.Profile.Troops.SaveBattleSetup(World.Setup.PopulateToTO());
                if (SpellsBar)
                    SpellsBar.BattleStarted();
                break;
            case BattleDirectorStage.Finished:
                // Finished only cancels the views and leaves them in the list; the list is cleared
                // on the next change of dragging button.
                foreach(DeployRadiusView view in deployRangeViews) {
                    if(view)
                        view.Cancelled();
                }
                break;
        }
    }

    private bool IsoCameraDraggable()
    {
        // Camera drags are allowed only when no deploy button is held and the touch is not over
        // UI.
        return DraggingDeployButton == null && !RootUI.IsTouchBlockedByUI();
    }

    private void OnDeployButtonPress(BattleDeployButton btn, bool pressed)
    {
        // Deploying has to happen before the dragging state is reset, because the reset cancels
        // and clears the radius views that a successful deploy marks as Deployed.
        if (!pressed && DraggingDeployButton && !RootUI.IsTouchBlockedByUI(true))
            DeployFromButton(btn);

        // A press makes btn the dragging button, and a release clears it.
        SetDraggingDeployButton(pressed ? btn : null);
    }

    private void SetDraggingDeployButton(BattleDeployButton btn)
    {
        // Setting the same button again does nothing, so a repeated press does not cancel its
        // radius views and add them again.
        if (btn == DraggingDeployButton)
            return;

        if (DraggingDeployButton) {
            DraggingDeployButton.SetDragging(false);
            // Unsubscribes the old button, so its later cancel requests cannot drop a newer drag.
            DraggingDeployButton.CancelDeployRequest -= OnDeployButtonCancelRequest;
        }

        DraggingDeployButton = btn;

        foreach (DeployRadiusView view in deployRangeViews) {
            if (view)
                view.Cancelled();
        }

        deployRangeViews.Clear();

        InBattleContext context = director.Context;

        // A button that fails CanStartDeploy is still stored as the dragging button, but it gets
        // no radius views and no cancel subscription, and the context is set to NotDragging.
        if (btn && btn.CanStartDeploy()) {
            DraggingDeployButton.CancelDeployRequest += OnDeployButtonCancelRequest;
            btn.SetDragging(true);
            btn.AddRadiusView(SpellsBar, deployRangeViews);

            if (context != null) {
                // DeployTroopButton sets the TroopButton state, and any other button sets
                // SpellButton.
                context.draggingDeploy = (btn is DeployTroopButton) ? BattleDraggingState.TroopButton : BattleDraggingState.SpellButton;
            }
        }
        else if (context != null) {
            context.draggingDeploy = BattleDraggingState.NotDragging;
        }

        // Invalidates the session context after every real change of button, so it reflects the
        // new drag state.
        Session.Instance.Context.InvalidateContext();
    }

    void OnDeployButtonCancelRequest()
    {
        // A button's cancel request ends the drag, which cancels its radius views without
        // deploying.
        SetDraggingDeployButton(null);
    }

    private void DeployFromButton(BattleDeployButton btn)
    {
        if (Session.Exists)
        {
            ActionPromptOverlay overlay = Session.Instance.Prompts.GetCurrent();
            // A current prompt that both pauses and is tappable swallows the release, so nothing
            // deploys.
            if (overlay != null && overlay.PromptAction.pause && overlay.PromptAction.tappable) return;
        }

        TilePosition deployPosition;
        if (WorldView.Current) {
            // The pointer becomes a world point, is rounded from the top-left of a tile and is
            // truncated to integer tile coordinates.
            Vector3 deployWorldPosition = World.Inputs.GetDeployPositionFromView(WorldView.Current, Input.mousePosition);
            deployWorldPosition = TileWorldUtils.RoundFromTopLeft(deployWorldPosition);
            deployPosition = new TilePosition((int)deployWorldPosition.x, (int)deployWorldPosition.y);
        }
        else {
            // With no world view, deploys go to the fixed tile (20, 20).
            deployPosition = new TilePosition(20, 20);
        }

        // Only a successful deploy marks the views Deployed and empties the list. On failure they
        // remain and are cancelled when the release then clears the dragging button.
        if (btn.TryDeploy(deployPosition)) {
            foreach (DeployRadiusView view in deployRangeViews) {
                if (view)
                    view.Deployed();
            }

            deployRangeViews.Clear();
        }
    }

    public void ChangeSquadsClicked()
    {
        WorldSetup setup = World.Setup;

        // The selector starts from the available troops, the current squads and the prefill
        // feature flag; the setup changes only when OnConfirm runs.
        BattleSetupTroopSelector squadSelector = BattleSetupTroopSelector.Show(setup.TroopsAvailable, setup.SquadsGiven, GameFeatures.Instance.Battle_TroopSelectPrefill);
        squadSelector.OnConfirm = () => {
            squadSelector.PopulateToBattleWorldSetup(setup);
            World.AttackerState.SetupSquadChanged();

            Dictionary<string, string> eventProperties = null;
            // PVP setups send their battle id as transaction_id, while other setups send the event
            // with null properties.
            if (setup is PVPWorldSetup) {
                eventProperties = new Dictionary<string, string> { { "transaction_id", (setup as PVPWorldSetup).battleId } };
            }
            Analytics.TrackEvent("pvp.troop.select", eventProperties);
        };

        // This view event is tracked when the selector opens, whether or not the player confirms.
        Analytics.TrackEvent("app.view", "app_funnel_page", "battle_select_troop");
    }

    public void ChangeDragonClicked()
    {
        TileEntity titanBuilding = Session.Instance.Profile.EntitiesOwner.TitanBattleRoost;
        // Without a battle roost there is no titan to change, so no browser opens.
        if (titanBuilding == null)
            return;

        EntityTitanJunction junction = titanBuilding.TitanJunction;
        Predicate<TitanTemplate> filter = junction.TitanFilter;

        CampaignWorldSetup campaign = World.Setup as CampaignWorldSetup;
        // Campaign battles also exclude any titan whose id appears in the campaign's banned list.
        if (campaign != null)
            filter = (s) => { return junction.TitanFilter(s) && Array.IndexOf(campaign.Campaign.bannedTitans_id, s.id) < 0; };

        TitanBrowserSettings settings = new TitanBrowserSettings()
        {
            Filter = filter,
            SelectedTitanId = junction.Titan == null ? null : junction.Titan.id,
            ShowTitanTroopStats = true,
            OverWriteSelecButtonText = Lang.Tran(junction.Type == BuildingType.TitanDefence ? "titan-defence-select" : "titan-roost-select"),
            BrowserDescText = Lang.Tran(junction.Type == BuildingType.TitanDefence ? "titan-defence-browse-desc" : "titan-roost-browse-desc"),
            CanPerformUpgrade = false,
            ShowEventBonus = false
        };

        BattleSetupBrowseTitanPanel panel = BattleSetupBrowseTitanPanel.Show(settings);
        if (panel != null)
            panel.OnTitanSelected += delegate(TitanTemplate titan) { CheckDragonChanged(titan); };

        Analytics.TrackEvent("app.view", "app_funnel_page", "battle_select_dragon");
    }

    void CheckDragonChanged(TitanTemplate dragon)
    {
        // PVP battle is not allowed to change setup, need to check before and after change template
        UserProfile user = Session.Instance.Profile;
        TileEntity building = user.EntitiesOwner.TitanBattleRoost;

        // Reads the roost's titan before and after ChangeTitan. The attacker setup is flagged only
        // when a titan is now set and it differs from the old one, so a refused or identical
        // choice changes nothing.
        TitanTemplate old = building.TitanJunction.Titan;
        ChangeBuildingCommand.ChangeTitan(building.Building, dragon, true);
        TitanTemplate current = building.TitanJunction.Titan;

        if (current != null && old != current) {
            World.AttackerState.SetupSquadChanged();
        }
    }

    public void ChangeTitanClicked()
    {
        TitanBrowserSettings settings = World.Setup.GetTitanBrowserSettings();

        BattleSetupBrowseTitanPanel titanPanel = BattleSetupBrowseTitanPanel.Show(settings);
        if (titanPanel != null) {
            titanPanel.OnTitanSelected += delegate(TitanTemplate titan) { CheckTitanChanged(titan); };
            // Closing the panel also runs the check with the setup's current titan, which returns
            // early when its level and rarity match too.
            titanPanel.Closed += delegate (SABaseDialog obj) { CheckTitanChanged(World.Setup.TitanGiven); };
        }

        Analytics.TrackEvent("app.view", "app_funnel_page", "battle_select_titan");
    }

    private void CheckTitanChanged(TitanTemplate titan)
    {
        // PVP battle is not allowed to change setup, need to check before and after change template
        WorldSetup setup = World.Setup;

        // A null titan means no titan: level 0 and null rarity.
        int titanLvl = titan != null ? setup.GetUserTitanLevel(titan.id) : 0;
        Rarity titanRarity = titan != null ? setup.GetUserTitanRarity(titan.id) : null;

        // didn't change
        if (titan == setup.TitanGiven && setup.TitanLevel == titanLvl && setup.TitanRarity == titanRarity)
            return;

        // The early return needs template, level and rarity all to match; the same titan at a new
        // level still goes through ChangeTitan.
        World.AttackerState.ChangeTitan(titan, titanLvl, titanRarity);

        // Selection analytics are sent only for a non-null titan.
        if (titan != null)
            Analytics.TrackEvent("pvp.titan.select", "ig_item", titan.id);
    }
}
