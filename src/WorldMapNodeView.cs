using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// A node on the world map: a campaign group, the day's daily campaign, or one of the fixed entry
/// points (PvP, kingdom, war, relic war, tournament, guardian mode) placed in the map prefab.
/// Clicking it selects it and opens what it stands for.
/// </summary>
public class WorldMapNodeView : BaseMapNodeView
{
    public enum EType
    {
        DailyCampaign,
        Tournament,
        Campaign,
        Kingdom,
        War,
        RelicWar,
        PVP,
        GuardianMode,
    }

    [SerializeField] private EType type;

    /// <summary>Overlay shown over the node; the map adds one per node.</summary>
    public WorldMapNodeOverlayUI OverlayPrefab;

    /// <summary>Day index of the daily campaign node (see DailyCampaignUtils).</summary>
    public int dailyCampaignDayIndex;

    public EType Type
    {
        get { return type; }
    }

    /// <summary>The campaign group of a Campaign node, else null.</summary>
    public CampaignGroup CampaignGroup { get; private set; }

    /// <summary>The battle type this node leads to, used to focus the map on it.</summary>
    public BattleType BattleType
    {
        get
        {
            switch (type)
            {
                case EType.DailyCampaign: return BattleType.BTDailyCampaign;
                case EType.Campaign: return BattleType.BTCampaign;
                case EType.PVP: return BattleType.BTPvP;
                case EType.GuardianMode: return BattleType.BTGuardian;
                case EType.War:
                case EType.RelicWar: return BattleType.BTWar;
                default: return BattleType.BTUnknown;
            }
        }
    }

    public void SetupCampaign(CampaignGroup group)
    {
        type = EType.Campaign;
        CampaignGroup = group;
        name = "Campaign_" + group.id;
    }

    public void SetupDailyCampaign(int dayIndex)
    {
        type = EType.DailyCampaign;
        dailyCampaignDayIndex = dayIndex;
        name = "DailyCampaign_" + dayIndex;
    }

    /// <summary>Whether the node should be on the map now.</summary>
    public bool IsAvailable()
    {
        switch (type)
        {
            case EType.Tournament:
                return PersonalTWorldOverlay.ShouldShow();
            case EType.GuardianMode:
                return UserGuardianMode.Enabled;
            case EType.Kingdom:
            case EType.War:
            case EType.RelicWar:
                return AllianceUtils.AreAlliancesUnlocked();
            case EType.Campaign:
                return CampaignGroup != null;
            case EType.DailyCampaign:
                return DailyCampaignUtils.GetDailyCampaignForDayIndex(dailyCampaignDayIndex) != null;
            default:
                return true;
        }
    }

    public override void OnOverlayClicked()
    {
        base.OnOverlayClicked();
        Open();
    }

    /// <summary>Starts what the node stands for: a battle, a map or a dialog.</summary>
    public void Open()
    {
        switch (type)
        {
            case EType.DailyCampaign:
                DailyCampaign daily = DailyCampaignUtils.GetDailyCampaignForDayIndex(dailyCampaignDayIndex);
                int progress = DailyCampaignUtils.GetProgressForDayIndex(dailyCampaignDayIndex);
                // A completed day (as BattleResultScreen counts it) starts no battle.
                if (daily != null && Requirements.Eval(daily.playRequirement) && progress < DailyCampaignUtils.GetCompleteCount())
                {
                    DailyCampaignUtils.StartBattle(dailyCampaignDayIndex, progress, ServerTime.Instance.GetCurrentTime());
                }
                break;
            case EType.Tournament:
                // The node joins a tournament its overlay offers ("pt-join"); otherwise it opens the tournament.
                PersonalTournamentStage tournament = Session.Instance.Contests.PersonalTournament;
                ContestTemplate joinable = tournament.IsWaitingActiveOrPost() ? null : tournament.FindAvailableContest();
                if (joinable != null)
                    comms.StartPersonalTournamentCommand.StartCoroutine(joinable);
                else
                    tournament.ShowMainDialog(null);
                break;
            case EType.Campaign:
                if (CampaignGroup != null && Requirements.Eval(CampaignGroup.requirements))
                {
                    Session.Instance.Scenes.GoToCampaignMap(CampaignGroup);
                }
                break;
            case EType.Kingdom:
            case EType.War:
            case EType.RelicWar:
                Session.Instance.Scenes.GoToAllianceMap();
                break;
            case EType.PVP:
                comms.FindPlayerToAttackPvPCommand.StartCoroutine();
                break;
            case EType.GuardianMode:
                // Guardian mode takes the player once its honour reaches the threshold (UserGuardianMode).
                if (Session.Instance.Profile.GuardianMode.GetHonorRequiredToStart() == 0)
                    comms.StartGuardianModeCommand.StartCoroutine();
                break;
        }
    }
}
