/*
 * Keeps a duplicate-free list of perk ids and answers modifier queries from it. Each query walks
 * Active(), which looks every id up in the shared config at call time. Ids that the config doesn't
 * know, and perks whose requirement fails, are skipped, so results follow the current config and
 * requirement state.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;

/// <summary>The perks (game config ids) a player or alliance has, and the modifiers they add up to. Perks whose requirement fails do not count.</summary>
public class PerksCollection
{
    /// <summary>
    /// Insertion order, with no duplicates and no null or empty ids; both Add overloads keep this
    /// rule.
    /// </summary>
    private readonly List<string> ids = new List<string>();

    public PerksCollection(IEnumerable<string> perkIds)
    {
        Add(perkIds);
    }

    /// <summary>
    /// ToArray returns a copy, so callers can't change the collection through it.
    /// </summary>
    public string[] Ids { get { return ids.ToArray(); } }

    public void Clear() { ids.Clear(); }

    public void Add(IEnumerable<string> perkIds)
    {
        if (perkIds == null) return;
        foreach (var id in perkIds)
            if (!string.IsNullOrEmpty(id) && !ids.Contains(id)) ids.Add(id);
    }

    public void Add(IEnumerable<PerkTemplate> perks)
    {
        if (perks == null) return;
        foreach (var perk in perks)
            if (perk != null && !string.IsNullOrEmpty(perk.id) && !ids.Contains(perk.id)) ids.Add(perk.id);
    }

    /// <summary>
    /// Yields nothing while Config.Shared is null, so every query then returns its default, base
    /// value, zero or empty list.
    /// </summary>
    private IEnumerable<PerkTemplate> Active()
    {
        if (Config.Shared == null) yield break;
        foreach (var id in ids)
        {
            var perk = Config.Shared.GetPerkById(id);
            if (perk != null && (perk.requirement == null || Requirements.Eval(perk.requirement))) yield return perk;
        }
    }

    /// <summary>The sum of the values of the active perks of type, added to baseValue.</summary>
    public float GetAddedValue(PerkModifierType type, float baseValue)
    {
        // Passing 0 as the default means no matching perk gives back baseValue unchanged.
        return baseValue + GetModifierValue(type, 0f);
    }

    /// <summary>
    /// defaultValue comes back only when no active value perk of the type exists; a single perk
    /// worth 0 gives 0. Example: perks worth 5 and 10 give 15.
    /// </summary>
    public float GetModifierValue(PerkModifierType type, float defaultValue)
    {
        float total = 0f;
        bool any = false;
        foreach (var perk in Active())
        {
            var v = perk as ValueModifierPerk;
            if (v != null && v.perkType == type) { total += v.value; any = true; }
        }
        return any ? total : defaultValue;
    }

    public int GetTitanModifierValue(PerkModifierType type, TitanElementType element)
    {
        float total = 0f;
        foreach (var perk in Active())
        {
            var t = perk as TitanValueModifierPerk;
            // Wildcard perks count toward every element.
            if (t != null && t.perkType == type && (t.titanElement == element || t.titanElement == TitanElementType.TitanElementWildcard)) total += t.value;
        }
        // The float sum is truncated toward zero: 2.5 + 1.2 = 3.7 gives 3.
        return (int)total;
    }

    public List<TroopModifierPerk> GetActiveOffensiveSquadPerks()
    {
        var list = new List<TroopModifierPerk>();
        foreach (var perk in Active())
        {
            var t = perk as TroopModifierPerk;
            if (t != null) list.Add(t);
        }
        return list;
    }
}
