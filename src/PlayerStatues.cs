using System.Collections.Generic;
using ClientSimulation;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

/// <summary>The statues the player owns (by statue id, with how many), added by statue rewards.</summary>
public class PlayerStatues : PlayerComponent
{
    private readonly Dictionary<string, int> owned = new Dictionary<string, int>();

    public int GetCount(string statueId) { int n; return owned.TryGetValue(statueId, out n) ? n : 0; }

    public void ClaimReward(StatueReward reward, UserInventory inventory)
    {
        if (reward == null) return;
        owned[reward.statue_id] = GetCount(reward.statue_id) + 1;
    }

    /// <summary>Language key of a statue level's rarity name, from the UI config's rarity list.</summary>
    public static string GetStatueRarityKey(long level)
    {
        var infos = Config.UIConfig != null ? Config.UIConfig.statueRarityInfos : null;
        if (infos != null && level >= 0 && level < infos.Length && !string.IsNullOrEmpty(infos[level].name))
        {
            return infos[level].name;
        }
        return "statue-rarity-" + level;
    }
}
