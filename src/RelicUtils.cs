using com.torvinex.wolf.config;

/// <summary>Looks up an alliance's relics and the contest a war battle belongs to.</summary>
public static class RelicUtils
{
    /// <summary>The relic the alliance owns, or null.</summary>
    public static RelicData GetActiveRelic(Alliance alliance)
    {
        return alliance != null ? FindRelic(alliance.Info.RelicId) : null;
    }

    /// <summary>The relic owned by the player's alliance, or null.</summary>
    public static RelicData GetAllianceRelic(PlayerProfile profile)
    {
        return profile != null ? GetActiveRelic(profile.Alliance) : null;
    }

    /// <summary>The relic the player's alliance is bidding on, or null.</summary>
    public static RelicData GetChallengingRelic(PlayerProfile profile)
    {
        var alliance = profile != null ? profile.Alliance : null;
        return alliance != null ? FindRelic(alliance.Info.CurrentBiddingRelicId) : null;
    }

    /// <summary>The contest of a war battle; battles that name none belong to the plain war.</summary>
    public static ContestType GetContestTypeFromBattleSetup(WorldSetup setup)
    {
        var pvp = setup as PVPWorldSetup;
        return pvp != null && pvp.ContestType != ContestType.ContestTypeUnknown ? pvp.ContestType : ContestType.War;
    }

    /// <summary>The contest whose state the HUD shows (morale).</summary>
    public static ContestType GetContestTypeForUIMagic()
    {
        return ContestType.War;
    }

    /// <summary>True when the war's config allows each titan to be used only once.</summary>
    public static bool ContestUsesTitanOnlyOnce(WarContestStage war)
    {
        var config = war != null && war.ContestTemplate != null ? war.ContestTemplate.contestConfig as AllianceWarConfig : null;
        return config != null && config.titanRuleType == ContestTitanRuleType.ContestTitanRuleOnlyUseOnce;
    }

    static RelicData FindRelic(string id)
    {
        return string.IsNullOrEmpty(id) || Config.Shared == null ? null : Config.Shared.GetRelicById(id);
    }
}
