using System;
using System.Linq;
using System.Reflection;
using com.torvinex.wolf.config;

/// <summary>
/// Checks the requirement kinds that look at the player: castle level, resources, switches,
/// buildings, stats, titans, statues, alliance, league, time and device. Kinds whose state the
/// client does not keep (battle set-up picks, perks, contest history) fail.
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

    public override bool Evaluate(RequirementContext context)
    {
        UserProfile p = context != null ? context.Profile : null;
        RequirementTemplate t = Template;
        if (t is DateTimeRequirement)
        {
            var r = (DateTimeRequirement)t;
            ulong now = (ulong)ServerTime.Instance.GetCurrentTimeLong();
            return now >= r.startTime && (r.endTime == 0 || now <= r.endTime);
        }
        if (t is DevicePlatformRequirement)
        {
            DevicePlatform platform = ((DevicePlatformRequirement)t).Platform;
            return platform == DevicePlatform.UnknownPlatform || platform == DevicePlatform.Android;
        }
        if (t is CountryRequirement)
        {
            string country = DeviceSettings.Country;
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
            return owner != null && owner.NumBuilders - owner.NumBuildersInUse >= ((FreeBuilderRequirement)t).numberOfBuilders;
        }
        if (t is TitanRequirement)
        {
            var r = (TitanRequirement)t;
            int count = p.Titans.GetTitanLevel(r.titan_id) >= r.minLevel ? 1 : 0;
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
            return p.InAlliance && ((AllianceMembersRequirement)t).membersRange.InRangeInclusive(p.Alliance.Members.Members.Count);
        }
        if (t is AllianceLevelRequirement)
        {
            return p.InAlliance && p.Alliance.Info.TotalLevel >= ((AllianceLevelRequirement)t).minAllianceLevel;
        }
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

    private static bool Matches(BooleanOrDontCare wanted, bool actual)
    {
        return wanted == BooleanOrDontCare.DontCare || (wanted == BooleanOrDontCare.True) == actual;
    }

    private static bool EvaluateBuildings(BuildingRequirement r, UserProfile p)
    {
        EntityOwner owner = p.EntitiesOwner;
        int count = owner == null ? 0 : owner.Entities.Count(e => !e.IsRemoved && (r.selector == null || e.Matches(r.selector)));
        return r.quantityRequired == null ? count > 0 : r.quantityRequired.InRangeInclusive(count);
    }

    /// <summary>A field of the game's globals, by name, compared as text (or looked up as one tag of a comma list).</summary>
    private static bool EvaluateGlobal(GlobalRequirement r)
    {
        object globals = Config.Shared != null ? (object)Config.Shared.globals : null;
        FieldInfo field = globals != null && !string.IsNullOrEmpty(r.globalName) ? globals.GetType().GetField(r.globalName) : null;
        object value = field != null ? field.GetValue(globals) : null;
        string text = value != null ? Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) : string.Empty;
        if (r.containsAsTag)
        {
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
        if (current == null || current.GetType() != required.GetType())
        {
            return false;
        }
        foreach (FieldInfo f in required.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object want = f.GetValue(required);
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
