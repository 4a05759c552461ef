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
}
