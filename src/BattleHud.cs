/*
 * A battle HUD that shows the defender's name and alliance, boost selector buttons, a dragon
 * change button and a debug stats panel, and that switches music by battle stage. Show loads the
 * prefab and fills the name labels. Start then subscribes to the director's StageChanged event,
 * creates a selectable-world overlay while the battle has not started, and sets up the buttons.
 * Any stage past NotStarted refreshes the boost buttons and destroys that overlay, and Close
 * closes it if it still exists. The ambient sound posted in Start is stopped in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.torvinex.wolf;
using com.torvinex.wolf.config;
using UnityEngine;

public class BattleHud : BaseBattleHud
{
    /// <summary>
    /// UpdateBoostSelector keeps at most one of the regular and alternate boost buttons active.
    /// </summary>
    [UnityEngine.SerializeField]
    private ButtonSymbol boostSelectorButton;
    [UnityEngine.SerializeField]
    private ButtonSymbol altBoostSelectorButton;

    /// <summary>
    /// Created in Start only before the battle starts; it is destroyed on the first later stage or
    /// closed along with the HUD.
    /// </summary>
    WorldSelectableUI selectableUI;

    [UnityEngine.SerializeField]
    private FastForwardButton fasterButton;

    public UILabel StatsLeft;
    public UILabel StatsRight;
    public UILabel StatsQueue;
    public UILabel StatsAttackerOffensivePower;
    public UILabel StatsAttackerOffensiveEFfPower;
    public UILabel StatsAttackerOffensiveScore;
    public UILabel StatsAttackerOffensiveRating;
    public UILabel StatsAttackerDefensiveScore;
    public UILabel StatsAttackerDefensiveRating;
    public UILabel StatsAttackerDefensivePower;
    public UILabel StatsDifficulty;
    public UILabel StatsDesiredDifficulty;
    public UILabel StatsPower;
    public ButtonSymbol StatsButton;
    public UILabel StatsDefenderDefensivePower;
    public UILabel StatsDefenderDefensiveEffPower;
    public UILabel StatsDefenderDefensiveRating;
    public UILabel StatsDefenderDefensiveScore;
    public UILabel StatsStreak;
    public UILabel StatsGhost;
    public GameObject StatsPanel;

    public ButtonSymbol ChangeTroopsButton;
    public ButtonSymbol ChangeRoostButton;

    protected override void Start()
    {
        base.Start();

        gameObject.AddComponent<HideOnDialog>();

        // The deployability grid appears only when the current view has one and the feature flag
        // is on.
        if (WorldView.Current && WorldView.Current.DeployabilityGrid && GameFeatures.Instance.Display_DeployabilityGrid)
            WorldView.Current.DeployabilityGrid.Show();

        if (Director != null) {
            Director.StageChanged += HandleStageChanged;
            if (Director.Stage == BattleDirectorStage.NotStarted) {
                selectableUI = WorldSelectableUI.Create();
                if (selectableUI) {
                    UIPanel panel = GetComponent<UIPanel>();
                    UIPanel selectablePanel = selectableUI.GetComponent<UIPanel>();
                    if (selectablePanel && panel) {
                        // One depth above the HUD panel, so the overlay draws over it.
                        selectablePanel.depth = panel.depth + 1;
                    }
                }

                // Troop-select music plays before the battle, and battle music plays if the battle
                // has already started.
                Sound.SwitchMusic(Sound.Music.TroopSelect);

            }
            else if (Director.Stage == BattleDirectorStage.Started) {
                Sound.SwitchMusic(Sound.Music.Battle);
            }
        }

        UpdateBoostSelector();
        SetupNameAndAllianceFromDefender();
        UpdateDragonChangeButton();

        // SOUND
        Sound.PostEvent("amb_battle", this.gameObject);

        // Falls back to battle music when nothing is playing, for example with no director or in a
        // Finished stage.
        if (!Sound.IsMusicActive())
        {
            Sound.SwitchMusic(Sound.Music.Battle);
        }
    }

    public void RefreshDebugHUD()
    {
        // Both the button and the panel must exist, or nothing is changed.
        if (StatsButton == null || StatsPanel == null) { return; }

        // Debug builds that do not hide the HUD show only the dimmed button at 0.3 alpha with the
        // panel closed, and all other builds hide both.
        if (!DeviceSettings.HideDebugHUD && Debug.isDebugBuild) {
            GameObjectUtils.SetActiveIfExists(StatsPanel, false);
            GameObjectUtils.SetActiveIfExists(StatsButton, true);
            StatsButton.GetComponent<WolfButton>().Background.alpha = 0.3f;
        }
        else {
            GameObjectUtils.SetActiveIfExists(StatsPanel, false);
            GameObjectUtils.SetActiveIfExists(StatsButton, false);
        }
    }

    private void UpdateDragonChangeButton()
    {
        TileEntity titanBuilding = Session.Instance.Profile.EntitiesOwner.TitanBattleRoost;
        if (titanBuilding == null) {
            DisableDragonButton();
            return;
        }

        EntityTitanJunction titanJunction = titanBuilding.TitanJunction;
        Predicate<TitanTemplate> filter = titanJunction.TitanFilter;

        CampaignWorldSetup campaign = World.Setup as CampaignWorldSetup;
        if (campaign != null)
            filter = (s) => { return titanJunction.TitanFilter(s) && Array.IndexOf(campaign.Campaign.bannedTitans_id, s.id) < 0; };

        List<TitanTemplate> available = Session.Instance.Profile.Titans.FindTitansAvailable(filter);
        // The dragon button stays only when a titan is set in the roost, the campaign has no titan
        // troop override, and more than one titan passes the filter. With exactly one available
        // titan there is nothing to switch to.
        if (titanBuilding == null || titanBuilding.TitanJunction.Titan == null
                || (campaign != null &&  campaign.TitanTroopOverride != null) || available.Count <= 1) {
            DisableDragonButton();
        }
    }

    private void DisableDragonButton() {
        // Moves the troops button into the roost button's place before hiding the roost button, so
        // no gap is left.
        ChangeTroopsButton.transform.localPosition = ChangeRoostButton.transform.localPosition;
        GameObjectUtils.SetActiveIfExists(ChangeRoostButton, false);
    }

    void OnDestroy() {
        Sound.PostStopEvent("amb_battle", this.gameObject);
    }

    public void ToggleStats()
    {
        NGUITools.SetActive(StatsPanel, !NGUITools.GetActive(StatsPanel));
        // The button background is at full alpha while the panel is open and at 0.3 while it is
        // closed, matching RefreshDebugHUD.
        StatsButton.GetComponent<WolfButton>().Background.alpha = NGUITools.GetActive(StatsPanel) ? 1 : 0.3f;
    }

    private void HandleStageChanged(BattleDirectorStage stage)
    {
        if (stage == BattleDirectorStage.Started)
        {
            Sound.SwitchMusic(Sound.Music.Battle);
        }

        // Any stage past NotStarted rechecks the boost buttons, which then hides both because the
        // stage test fails, and removes the selection overlay.
        if (stage != BattleDirectorStage.NotStarted)
        {
            UpdateBoostSelector();
            if (selectableUI)
                MonoBehaviour.Destroy(selectableUI.gameObject);
        }
    }

    public override string GetExitText()
    {
        return Lang.Tran("question-retreat", "Retreat?");
    }

    public override string GetExitButtonText()
    {
        return Lang.Tran("button-retreat", "Retreat!");
    }

    public static BattleHud Show()
    {
        GameObject prefab = (GameObject)ResourceLoader.Instance.Load("UI/BattleHud", false);
        BattleHud hud = RootUI.AddPrefab<BattleHud>(prefab);

        TileWorld world = TileWorld.Primary;
        WorldPlayerInfo defenderPlayerInfo = world.DefensiveOwner.PlayerInfo;
        // With no defender profile, the name comes from the setup, or "Unknown" when that is
        // empty, and the alliance label is cleared.
        if (defenderPlayerInfo == null || defenderPlayerInfo.Profile == null) {
            if (string.IsNullOrEmpty(world.Setup.Defender.Name)) {
                hud.nameLbl.text = "Unknown";
            }
            else {
                hud.nameLbl.text = world.Setup.Defender.Name;
            }
            if (hud.allianceLbl) {
                hud.allianceLbl.text = string.Empty;
            }
        }
        else {
            hud.nameLbl.text = defenderPlayerInfo.Name;
            if (hud.allianceLbl) {
                hud.allianceLbl.text = defenderPlayerInfo.Alliance != null ? defenderPlayerInfo.Alliance.Name : string.Empty;
            }
        }

        return hud;
    }

    public void UpdateBoostSelector()
    {
        if (boostSelectorButton) {
            // Boosts need setup permission, the NotStarted stage, an existing session with a
            // finished tutorial, and no BattleSetupBoost already used; each check runs only if the
            // one before it passed.
            bool enable = Director.Setup.CanUseBoosts && Director.Stage == BattleDirectorStage.NotStarted;
            if (enable)
                enable = Session.Exists && UserProfile.Current != null && UserProfile.Current.Info.TutorialFinished;
            if (enable)
                enable = !World.AttackerState.BoostsUsed.Any(b => b is BattleSetupBoost);
            if (enable) {
                bool altBoostEnable = false;
                BattleWorldSetup battle = Director.Setup as BattleWorldSetup;
                // Setups that tick time during troop selection show the alternate button instead
                // of the regular one.
                if (battle != null && battle.TickTimeDuringTroopSelection)
                    altBoostEnable = true;
                GameObjectUtils.SetActiveIfExists(altBoostSelectorButton, altBoostEnable);
                GameObjectUtils.SetActiveIfExists(boostSelectorButton, !altBoostEnable);
            } else {
                GameObjectUtils.SetActiveIfExists(altBoostSelectorButton, false);
                GameObjectUtils.SetActiveIfExists(boostSelectorButton, false);
            }
        }
    }

    public void OnSelectBoost()
    {
        // Only BattleSetupBoost entries are offered. The choice goes to the attacker state, and
        // the buttons are then checked again.
        BoostSelectorDialog.Show(OnBoostSelected, delegate(BaseBoost boost) { return boost is BattleSetupBoost; });
    }

    private void OnBoostSelected(BaseBoost boost)
    {
        World.AttackerState.AddBoost(boost);
        UpdateBoostSelector();
    }

    public override void Close()
    {
        if (selectableUI) {
            selectableUI.Close();
        }

        base.Close();
    }
}
