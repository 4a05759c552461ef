using com.torvinex.wolf.config;

/// <summary>Alliance role lookups and the language keys of role names.</summary>
public static class AllianceUtils
{
    /// <summary>Alliances open once the alliance button's requirement passes (no requirement: always).</summary>
    public static bool AreAlliancesUnlocked()
    {
        var requirement = Config.UIConfig != null ? Config.UIConfig.allianceButtonRequirement : null;
        return requirement == null || Requirements.Eval(requirement);
    }

    public static AllianceRole GetCreatorRole()
    {
        return Config.Globals.allianceCreatorRole;
    }

    public static AllianceRole GetDefaultRole()
    {
        return Config.Globals.allianceDefaultRole;
    }

    /// <summary>A missing role stands for the default role.</summary>
    public static string GetRoleId(this AllianceRole role)
    {
        if (role == null)
        {
            role = GetDefaultRole();
        }
        return role != null ? role.id : string.Empty;
    }

    public static string GetNameIdSingular(AllianceRole role, bool female)
    {
        return "alliance-role-" + role.id + (female ? "-female" : string.Empty);
    }

    public static string GetNameIdPlural(AllianceRole role)
    {
        return "alliance-role-" + role.id + "-plural";
    }

    public static string GetDescId(AllianceRole role, bool female)
    {
        return "alliance-role-" + role.id + (female ? "-female" : string.Empty) + "-desc";
    }

    public static string GetLocalisedRolePlural(AllianceRole role)
    {
        return role != null ? Lang.Tran(GetNameIdPlural(role)) : string.Empty;
    }

    /// <summary>The singular name for exactly one, otherwise the plural.</summary>
    public static string GetLocalisedFromNumber(AllianceRole role, uint count)
    {
        if (role == null)
        {
            return string.Empty;
        }
        return count == 1 ? Lang.Tran(GetNameIdSingular(role, false)) : Lang.Tran(GetNameIdPlural(role));
    }

    /// <summary>The project one level up on the same upgrade path; null at the top.</summary>
    public static AllianceProjectTemplate GetNextLevel(this AllianceProjectTemplate template)
    {
        return System.Array.Find(Config.Shared.allianceProjects, p => p.upgradePath_id == template.upgradePath_id && p.level == template.level + 1);
    }
}
