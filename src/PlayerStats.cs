/*
 * Keeps integer counters by string id, with unknown or null ids reading as 0, and copies them to
 * and from the player transfer object as two parallel arrays. AddStat goes through SetStat, so
 * PreStatChange fires before every write, additions included.
 */
using System;
using System.Collections.Generic;
using ClientSimulation;
using com.torvinex.wolf.model;

/// <summary>Named counters of the player's play (e.g. "gold-spend", "offence-won"); PreStatChange fires before any change.</summary>
public class PlayerStats : PlayerComponent
{
    private readonly Dictionary<string, int> stats = new Dictionary<string, int>();
    public event Action PreStatChange;

    public int GetStat(string id) { int v; return id != null && stats.TryGetValue(id, out v) ? v : 0; }

    public void SetStat(string id, int value)
    {
        if (PreStatChange != null) PreStatChange();
        stats[id] = value;
    }

    public void AddStat(string id, int amount) { SetStat(id, GetStat(id) + amount); }

    public override void PopulateFromTO(PlayerTO to)
    {
        stats.Clear();
        if (to.statIds != null)
            for (int i = 0; i < to.statIds.Length && i < to.statValues.Length; i++) stats[to.statIds[i]] = to.statValues[i];
    }

    public override void PopulateToTO(PlayerTO to)
    {
        to.statIds = new List<string>(stats.Keys).ToArray();
        // Values are read in the same key order as the ids array, so both arrays line up index by
        // index.
        to.statValues = Array.ConvertAll(to.statIds, id => stats[id]);
    }
}
