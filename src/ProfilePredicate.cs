using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using com.torvinex.wolf.config;
using com.torvinex.wolf.liveconfig;
using com.torvinex.wolf.model;

/// <summary>
/// Checks the requirement kinds that look at the player: castle level, resources, switches,
/// buildings, stats, titans, statues, materials, perks, quests, contests, alliance (role, projects,
/// league), the battle set-up's picks, timed themes, time and device. A requirement met only
/// through itself (e.g. a perk whose requirement asks for that perk's modifier) fails.
/// </summary>
public class ProfilePredicate : BasePredicate
{
    public ProfilePredicate(RequirementTemplate template) : base(template)
    {
    }

    public override bool IsCostRelated(RequirementContext context)
    {
        return Template is ResourceRequirement;
    }

    /// <summary>
    /// Per thread, so threads never see each other's templates. A field initializer would run for
    /// the first thread only, hence the lazy creation in Evaluate.
    /// </summary>
    [ThreadStatic] private static HashSet<RequirementTemplate> evaluating;

    public override bool Evaluate(RequirementContext context)
    {
        evaluating = evaluating ?? new HashSet<RequirementTemplate>();
        // A template already being checked on this thread can only be reached again through
        // itself. Failing here ends the cycle instead of recursing without end.
        if (!evaluating.Add(Template))
        {
            return false;
        }
        try
        {
            return EvaluateTemplate(context);
        }
        finally
        {
            // Unmarks the template even when evaluation throws, so a later check is not refused.
            evaluating.Remove(Template);
        }
    }

    private bool EvaluateTemplate(RequirementContext context)
    {
        UserProfile p = context != null ? context.Profile : null;
        RequirementTemplate t = Template;
        if (t is DateTimeRequirement)
        {
            var r = (DateTimeRequirement)t;
            ulong now = (ulong)ServerTime.Instance.GetCurrentTimeLong();
            // Both bounds are inclusive; an endTime of 0 means no end.
            return now >= r.startTime && (r.endTime == 0 || now <= r.endTime);
        }
        if (t is DevicePlatformRequirement)
        {
            DevicePlatform platform = ((DevicePlatformRequirement)t).Platform;
            // Only an unknown platform or Android passes.
            return platform == DevicePlatform.UnknownPlatform || platform == DevicePlatform.Android;
        }
        if (t is CountryRequirement)
        {
            string country = DeviceSettings.Country;
            // Codes compare ignoring case. A country not listed passes; a listed one passes only
            // when enabled.
            CountryState state = ((CountryRequirement)t).countryStates.FirstOrDefault(c => string.Equals(c.code, country, StringComparison.OrdinalIgnoreCase));
            return state == null || state.enabled;
        }
        if (t is GlobalRequirement)
        {
            return EvaluateGlobal((GlobalRequirement)t);
        }
        if (t is ContextRequirement)
        {
            return ContextMatches(((ContextRequirement)t).context, context != null ? context.ClientContext : null);
        }
        if (t is BattleBoostRequirement)
        {
            TileWorld world = TileWorld.Primary;
            return world != null && world.AttackerState != null && world.AttackerState.BoostsUsed.Count > 0;
        }
        if (t is TimedThemeRunningRequirement)
        {
            TimedThemeType[] types = ((TimedThemeRunningRequirement)t).themeTypes;
            ulong now = (ulong)ServerTime.Instance.GetCurrentTimeLong();
            bool debug = p != null && p.IsDebug;
            // An empty themeTypes list accepts any active theme. The debug flag is passed on to
            // the activity check.
            return (TimedThemeUtils.GetAllThemes() ?? new TimedTheme[0]).Any(th => TimedThemeUtils.IsThemeActive(th, now, debug) && (types.Length == 0 || types.Contains(th.themeType)));
        }
        // Every kind above works without a profile; every kind below needs one and fails without
        // it.
        if (p == null)
        {
            return false;
        }
        if (t is CastleLevelRequirement)
        {
            return p.CastleLevel >= ((CastleLevelRequirement)t).minCastleLevel;
        }
        if (t is ResourceRequirement)
        {
            return p.Resources.CanAfford(((ResourceRequirement)t).resource);
        }
        if (t is SwitchRequirement)
        {
            var r = (SwitchRequirement)t;
            return p.Info.HasSwitch(r.switchId_id) == r.value;
        }
        if (t is StatRequirement)
        {
            var r = (StatRequirement)t;
            return p.Stats.GetStat(r.stat_id) >= r.value;
        }
        if (t is TutorialGroupRequirement)
        {
            return p.Info.TutorialGroup == ((TutorialGroupRequirement)t).tutorialGroup;
        }
        if (t is ProfileRequirement)
        {
            var r = (ProfileRequirement)t;
            return Matches(r.hasName, !string.IsNullOrEmpty(p.Name)) && Matches(r.hasFlag, p.Info.Flag != null) && Matches(r.hasAlliance, p.InAlliance);
        }
        if (t is BuildingRequirement)
        {
            return EvaluateBuildings((BuildingRequirement)t, p);
        }
        if (t is FreeBuilderRequirement)
        {
            EntityOwner owner = p.EntitiesOwner;
            // Free builders are all builders less those in use.
            return owner != null && owner.NumBuilders - owner.NumBuildersInUse >= ((FreeBuilderRequirement)t).numberOfBuilders;
        }
        if (t is TitanRequirement)
        {
            var r = (TitanRequirement)t;
            int count = p.Titans.GetTitanLevel(r.titan_id) >= r.minLevel ? 1 : 0;
            // A minTitanCount of 0 counts as 1.
            return count >= Math.Max(1u, r.minTitanCount);
        }
        if (t is StatueRequirement)
        {
            var r = (StatueRequirement)t;
            return p.Statues.GetCount(r.statue_id) >= r.amount;
        }
        if (t is PlayerLeagueLevelRequirement)
        {
            return ((PlayerLeagueLevelRequirement)t).levelRange.InRangeInclusive(p.Info.LeagueLevel);
        }
        if (t is MithrilOwnedRequirement)
        {
            return p.Info.OwnedMithril >= ((MithrilOwnedRequirement)t).mithrilRequired;
        }
        if (t is MithrilOwnedRangeRequirement)
        {
            var r = (MithrilOwnedRangeRequirement)t;
            return p.Info.OwnedMithril >= r.minMithrilRequired && p.Info.OwnedMithril <= r.maxMithrilRequired;
        }
        if (t is AllianceMembersRequirement)
        {
            // The member count is checked inclusively at both ends.
            return p.InAlliance && ((AllianceMembersRequirement)t).membersRange.InRangeInclusive(p.Alliance.Members.Members.Count);
        }
        if (t is AllianceLevelRequirement)
        {
            return p.InAlliance && p.Alliance.Info.TotalLevel >= ((AllianceLevelRequirement)t).minAllianceLevel;
        }
        if (t is AllianceLeagueLevelRequirement)
        {
            IntRange range = ((AllianceLeagueLevelRequirement)t).levelRange;
            // A null range accepts any league level but still needs an alliance.
            return p.InAlliance && (range == null || range.InRangeInclusive(p.Alliance.Info.LeagueLevel));
        }
        if (t is AllianceRoleRequirement)
        {
            var member = p.AllianceMembership;
            return member != null && member.Role != null && member.Role.id == ((AllianceRoleRequirement)t).role_id;
        }
        if (t is AllianceProjectRequirement)
        {
            return p.InAlliance && ProjectDone(p.Alliance, ((AllianceProjectRequirement)t).project);
        }
        if (t is TitanSelectedRequirement)
        {
            TitanTemplate titan = SelectedTitan(p);
            return titan != null && titan.id == ((TitanSelectedRequirement)t).titan_id;
        }
        if (t is TitanElementRequirement)
        {
            TitanTemplate titan = SelectedTitan(p);
            return titan != null && titan.elementType == ((TitanElementRequirement)t).elementType;
        }
        if (t is SquadSelectedRequirement)
        {
            return EvaluateSquads((SquadSelectedRequirement)t, p);
        }
        if (t is MaterialRequirement)
        {
            return p.Inventory.OwnsTitanElementType(((MaterialRequirement)t).materialElement);
        }
        if (t is PerkModifierRequirement)
        {
            var r = (PerkModifierRequirement)t;
            // The player's and the alliance's values add: 0.1 and 0.05 give about 0.15. With no
            // range, any non-zero total passes; a range is inclusive.
            float value = p.Perks.GetModifierValue(r.perkModifier, 0f) + (p.InAlliance ? p.Alliance.Perks.GetModifierValue(r.perkModifier, 0f) : 0f);
            return r.valueRange == null ? value != 0f : value >= r.valueRange.min && value <= r.valueRange.max;
        }
        if (t is QuestStateRequirement)
        {
            var r = (QuestStateRequirement)t;
            QuestStatus status = r.quest != null ? p.Quests.GetQuestStatus(r.quest) : null;
            // QuestStates names only Hidden (neither shown nor done); no other state is known to the client.
            return status != null && r.state == QuestStates.Hidden && !status.Visible && !status.Completed;
        }
        if (t is ContestRequirement)
        {
            return EvaluateContest((ContestRequirement)t, p);
        }
        if (t is StatByTimeRequirement)
        {
            // The client keeps only each stat's current value, not its history by day.
            return false;
        }
        // Only a plain RequirementTemplate passes; any subclass not handled above fails.
        if (t.GetType() == typeof(RequirementTemplate))
        {
            return true;
        }
        return false;
    }

    public override string GetShortMessage(RequirementContext context)
    {
        if (Template is CastleLevelRequirement)
        {
            return Lang.Tran("requires-castle-level", "level", ((CastleLevelRequirement)Template).minCastleLevel.ToString(), "Requires Stronghold level [level]");
        }
        if (Template is ResourceRequirement && ((ResourceRequirement)Template).resource != null)
        {
            return Lang.Tran("requires-resource", "resource", ((ResourceRequirement)Template).resource.type.ToString(), "Not enough [resource]");
        }
        if (Template is FreeBuilderRequirement)
        {
            return Lang.Tran("requires-free-builder", "No free builder");
        }
        if (Template is BuildingRequirement)
        {
            return Lang.Tran("requires-max-built", "Maximum number built");
        }
        return base.GetShortMessage(context);
    }

    /// <summary>
    /// DontCare accepts either state; True and False must equal actual.
    /// </summary>
    private static bool Matches(BooleanOrDontCare wanted, bool actual)
    {
        return wanted == BooleanOrDontCare.DontCare || (wanted == BooleanOrDontCare.True) == actual;
    }

    private static bool EvaluateBuildings(BuildingRequirement r, UserProfile p)
    {
        EntityOwner owner = p.EntitiesOwner;
        int count = owner == null ? 0 : owner.Entities.Count(e => !e.IsRemoved && (r.selector == null || e.Matches(r.selector)));
        // With no quantity range, one matching building is enough; removed buildings never count.
        return r.quantityRequired == null ? count > 0 : r.quantityRequired.InRangeInclusive(count);
    }

    /// <summary>The titan of the battle being set up, else the player's selected one.</summary>
    private static TitanTemplate SelectedTitan(UserProfile p)
    {
        BattleWorldSetup setup = TileWorld.Primary != null ? TileWorld.Primary.BattleSetup : null;
        // A battle being set up takes precedence over the saved choice, even when its titan is
        // null.
        return setup != null ? setup.TitanGiven : p.Titans.GetSelectedTitan();
    }

    /// <summary>
    /// The squads of the battle being set up (else the player's saved ones) of the troop type and
    /// size asked, counted in range; all filled means a troop in every banner of the home village.
    /// </summary>
    private static bool EvaluateSquads(SquadSelectedRequirement r, UserProfile p)
    {
        BattleWorldSetup setup = TileWorld.Primary != null ? TileWorld.Primary.BattleSetup : null;
        List<Squad> squads = setup != null ? setup.SquadsGiven : p.Troops.GetSquads();
        int count = squads.Count(s => (string.IsNullOrEmpty(r.troopType_id) || (s.SampleTroop != null && s.SampleTroop.upgradePath_id == r.troopType_id))
            && (r.squadSize == null || r.squadSize.InRangeInclusive(s.GetNumTroops())));
        // With no range, at least one matching squad is needed.
        if (r.numberOfSquads == null ? count == 0 : !r.numberOfSquads.InRangeInclusive(count))
        {
            return false;
        }
        int banners = 0;
        // banners stays 0 unless all squads must be filled, so the final check then always passes.
        if (r.requireAllSquadsFilled && p.World != null)
        {
            p.World.Entities.ForEachBuilding(b => { banners += !b.Entity.IsRemoved && b.ProvidesBanner != null ? 1 : 0; return true; });
        }
        // Only portal squads holding a troop count: 3 banners need 3 such squads.
        return squads.Count(s => s.DeployType == BattleSquadTO.DeployType.TroopPortal && s.PortalTroop != null) >= banners;
    }

    /// <summary>The alliance finished the project, or a project further along its upgrade path.</summary>
    private static bool ProjectDone(Alliance alliance, AllianceProjectTemplate project)
    {
        // A higher level on the same upgrade path counts even when unfinished. The same level must
        // be completed, and a lower one never counts.
        return project != null && alliance.Projects.States.Any(s => s.Template != null
            && (s.TemplateId == project.id || (!string.IsNullOrEmpty(project.upgradePath_id) && s.Template.upgradePath_id == project.upgradePath_id))
            && (s.Template.level > project.level || (s.Template.level == project.level && s.IsCompleted)));
    }

    /// <summary>The player is in a contest of the type, at one of the stages asked, having played it fewer times than the cap.</summary>
    private static bool EvaluateContest(ContestRequirement r, UserProfile p)
    {
        ContestStageBase stage = p.Contests.Get(r.contestType) ?? (p.Contests.PersonalTournament.Type == r.contestType ? p.Contests.PersonalTournament : null);
        // An empty requiredStages list accepts any stage.
        if (stage == null || stage.To == null || (r.requiredStages.Length > 0 && (stage.StageTemplate == null || !r.requiredStages.Contains(stage.StageTemplate.type))))
        {
            return false;
        }
        var war = stage is WarContestStage ? ((WarContestStage)stage).FindPlayerProgress(p.Clide) : null;
        var tournament = stage as PersonalTournamentStage;
        var mine = tournament != null && tournament.Confg != null ? tournament.FindPlayerProgress(p.Clide) : null;
        // War progress counts wins plus losses. A tournament counts fights used: 5 for scoring
        // with 2 remaining is 3 played. Otherwise it is 0.
        int played = war != null ? war.wins + war.losses : (mine != null ? tournament.Confg.fightsForScoring - mine.fightsRemaining : 0);
        // A maxTimesPlayed of 0 sets no cap.
        return r.maxTimesPlayed == 0 || played < r.maxTimesPlayed;
    }

    /// <summary>A field of the game's globals, by name, compared as text (or looked up as one tag of a comma list).</summary>
    private static bool EvaluateGlobal(GlobalRequirement r)
    {
        object globals = Config.Shared != null ? (object)Config.Shared.globals : null;
        FieldInfo field = globals != null && !string.IsNullOrEmpty(r.globalName) ? globals.GetType().GetField(r.globalName) : null;
        object value = field != null ? field.GetValue(globals) : null;
        // Invariant culture formats numbers alike on every device locale, so 1.5 never becomes
        // "1,5". A missing field reads as empty text.
        string text = value != null ? Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) : string.Empty;
        if (r.containsAsTag)
        {
            // Each tag is trimmed but compared case-sensitively, while the plain comparison below
            // ignores case: "a, b" holds the tag "b".
            return text.Split(',').Select(s => s.Trim()).Contains(r.requiredValue);
        }
        return string.Equals(text, r.requiredValue, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>The current context is of the required kind and agrees on every field the requirement sets.</summary>
    private static bool ContextMatches(ClientContext required, ClientContext current)
    {
        if (required == null)
        {
            return true;
        }
        // The type must match exactly; a subclass of the required type fails.
        if (current == null || current.GetType() != required.GetType())
        {
            return false;
        }
        foreach (FieldInfo f in required.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object want = f.GetValue(required);
            // Null or empty strings and reference-type fields are not checked. Value-type fields
            // are always compared, so 0 or false must still match.
            if (want == null || (want is string && ((string)want).Length == 0) || !(want is string || want.GetType().IsValueType))
            {
                continue;
            }
            if (!want.Equals(f.GetValue(current)))
            {
                return false;
            }
        }
        return true;
    }
}
