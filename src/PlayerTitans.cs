/*
 * Holds per-titan records of level, experience, stars, rarity id and last-used time, keyed by
 * titan id. They are loaded from and saved to the profile extra transfer object's titan levels,
 * not the passed transfer object. Readers use Find, which never creates a record, so unknown ids
 * read as level 0; writers use Get, which creates a blank record on first use. Gaining experience
 * raises the level along the titan's upgrade path up to the shrine-derived cap, and rarity steps
 * follow the configured rarity order. Listing and selection only count titans above level 0.
 */
using System;
using System.Collections.Generic;
using ClientSimulation;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

/// <summary>
/// The player's titans: level (0 = not owned), experience, mastery stars, rarity and when each was
/// last used, by titan id; kept in the profile's titan levels record.
/// </summary>
public class PlayerTitans : PlayerComponent
{
    private class Titan
    {
        public int level, xp, stars;
        public string rarity;
        public long lastUsed;
    }

    private readonly Dictionary<string, Titan> titans = new Dictionary<string, Titan>();

    private Titan Find(string id) { Titan t; return id != null && titans.TryGetValue(id, out t) ? t : null; }

    private Titan Get(string id)
    {
        var t = Find(id);
        if (t == null) titans[id] = t = new Titan();
        return t;
    }

    public override void PopulateFromTO(PlayerTO to)
    {
        titans.Clear();
        var l = profileExtraTo.titanLevels;
        if (l == null || l.levels == null) return;
        foreach (var t in l.levels)
        {
            // Entries without a titan id are dropped, and a repeated id keeps the last entry.
            if (t != null && !string.IsNullOrEmpty(t.titanId))
            {
                titans[t.titanId] = new Titan { level = t.level, xp = t.xp, stars = t.stars, rarity = t.rarity, lastUsed = t.lastUsedTime };
            }
        }
    }

    public override void PopulateToTO(PlayerTO to)
    {
        var l = new TitanLevelsTO();
        var list = new List<TitanLevelTO>();
        foreach (var pair in titans)
        {
            // A null rarity is written as an empty string, which GetTitanRarity treats as no
            // override of the base rarity.
            list.Add(new TitanLevelTO { titanId = pair.Key, level = pair.Value.level, xp = pair.Value.xp, stars = pair.Value.stars, rarity = pair.Value.rarity ?? string.Empty, lastUsedTime = pair.Value.lastUsed });
        }
        l.levels = list.ToArray();
        profileExtraTo.titanLevels = l;
    }

    /// <summary>Takes the titan's level and experience from the server's answer to an enhancement.</summary>
    public void UpdateTitanXpAndLevel(RespEnhanceTitan resp, TitanTemplate titan)
    {
        var to = resp != null ? resp.titan : null;
        if (to == null || titan == null) return;
        // Only level and experience come from the response; stars, rarity and last-used time stay
        // as they were.
        var t = Get(titan.id);
        t.level = to.level;
        t.xp = to.xp;
    }

    public int GetTitanLevel(string id) { var t = Find(id); return t != null ? t.level : 0; }
    public int GetTitanLevel(TitanTemplate titan) { return titan != null ? GetTitanLevel(titan.id) : 0; }
    public void SetTitanLevel(string id, int level) { Get(id).level = level; }
    public void IncrementTitanLevel(string id) { Get(id).level++; }
    public int GetTitanStars(string id) { var t = Find(id); return t != null ? t.stars : 0; }
    public int GetTitanStars(TitanTemplate titan) { return titan != null ? GetTitanStars(titan.id) : 0; }
    public void IncrementTitanStars(string id) { Get(id).stars++; }
    public int GetTitanXp(TitanTemplate titan) { var t = Find(titan.id); return t != null ? t.xp : 0; }
    public int GetTitanXp(string id) { var t = Find(id); return t != null ? t.xp : 0; }
    public void SetLastUsedTime(string id, long time) { Get(id).lastUsed = time; }

    /// <summary>Experience needed to reach the next level; 0 at the last level.</summary>
    public int GetTitanXpCap(string id) { return GetTitanXpCap(Config.Shared.GetTitanById(id)); }

    public int GetTitanXpCap(TitanTemplate titan)
    {
        if (titan == null || titan.upgradePath == null) return 0;
        // The cap is the experience of the level after the current one: a titan at level 2 reads
        // levels[3]. Past the end of the path it is 0, which AddTitanXp treats as no further
        // level.
        int next = GetTitanLevel(titan) + 1;
        var levels = titan.upgradePath.levels;
        return next < levels.Length ? (int)levels[next].experience : 0;
    }

    /// <summary>Adds experience, raising the level while the experience reaches its cap.</summary>
    public void AddTitanXp(TitanTemplate titan, int xp)
    {
        var t = Get(titan.id);
        t.xp += xp;
        int cap;
        // The cap is read again after each level-up because it depends on the new level. Example:
        // at level 2 with 50 xp, adding 100 gives 150; if levels[3].experience is 120, xp becomes
        // 30 at level 3, and the loop then checks levels[4]. At the shrine's level cap the loop
        // stops and experience keeps building up.
        while ((cap = GetTitanXpCap(titan)) > 0 && t.xp >= cap && t.level < TitanLevelCap)
        {
            t.xp -= cap;
            t.level++;
        }
    }

    public Rarity GetTitanRarity(TitanTemplate titan)
    {
        var t = titan != null ? Find(titan.id) : null;
        // A stored rarity id overrides the template's base rarity; an empty or unresolvable id
        // falls back to baseRarity.
        var rarity = t != null && !string.IsNullOrEmpty(t.rarity) ? Config.Shared.GetRarityById(t.rarity) : null;
        return rarity ?? (titan != null ? titan.baseRarity : null);
    }

    public Rarity GetTitanRarity(string id) { return GetTitanRarity(Config.Shared.GetTitanById(id)); }

    public void SetTitanRarity(TitanTemplate titan, Rarity rarity) { Get(titan.id).rarity = rarity != null ? rarity.id : null; }

    /// <summary>The rarity after the titan's current one (by order), null at the top.</summary>
    public Rarity GetNextTitanRarity(TitanTemplate titan)
    {
        var current = GetTitanRarity(titan);
        Rarity next = null;
        foreach (var r in Config.Shared.rarities)
        {
            // Picks the lowest order strictly above the current one. With orders 1, 2 and 3 and
            // current 1, the result is 2; with no current rarity, the lowest-ordered rarity is
            // taken.
            if ((current == null || r.order > current.order) && (next == null || r.order < next.order)) next = r;
        }
        return next;
    }

    public bool CanUpgradeTitanRarity(TitanTemplate titan, EvolutionMaterialTemplate material)
    {
        // The material is only checked for being present. Ownership and a higher rarity existing
        // decide the rest.
        return titan != null && material != null && GetTitanLevel(titan) > 0 && GetNextTitanRarity(titan) != null;
    }

    /// <summary>Gives the titan at level 1 when not owned yet; false when unknown or already owned.</summary>
    public bool ClaimTitanReward(string titanId)
    {
        if (Config.Shared.GetTitanById(titanId) == null || GetTitanLevel(titanId) > 0) return false;
        SetTitanLevel(titanId, 1);
        return true;
    }

    /// <summary>Owned titans (level above 0), those that filter accepts, most recently used first when sorted.</summary>
    public List<TitanTemplate> FindTitansAvailable(Predicate<TitanTemplate> filter, bool sortByLastUsed = true)
    {
        var list = new List<TitanTemplate>();
        foreach (var titan in Config.Shared.titans)
        {
            if (GetTitanLevel(titan) > 0 && (filter == null || filter(titan))) list.Add(titan);
        }
        // Sorts by lastUsed in descending order, so the newest time comes first.
        if (sortByLastUsed) list.Sort((a, b) => Get(b.id).lastUsed.CompareTo(Get(a.id).lastUsed));
        return list;
    }

    /// <summary>The owned titan the saved battle setup names (picked in a titan browser), else the most recently used one.</summary>
    public TitanTemplate GetSelectedTitan()
    {
        var setup = Profile != null && Profile.Troops != null ? Profile.Troops.BattleSetup : null;
        var picked = setup != null && !string.IsNullOrEmpty(setup.titanId) ? Config.Shared.GetTitanById(setup.titanId) : null;
        // The saved pick is used only while that titan is still owned. Otherwise the first titan
        // in last-used order is returned, or null when no titans are owned.
        if (picked != null && GetTitanLevel(picked) > 0) return picked;
        var titans = FindTitansAvailable(null);
        return titans.Count > 0 ? titans[0] : null;
    }

    public bool GetHighestLevelTitanFromList(List<TitanTemplate> list, out TitanTemplate titan, out int level)
    {
        titan = null;
        level = 0;
        foreach (var t in list)
        {
            int l = GetTitanLevel(t);
            // The comparison is strict, so the first titan among equal levels wins and unowned
            // titans at level 0 are never picked. The method returns false when no titan in the
            // list is owned.
            if (l > level) { titan = t; level = l; }
        }
        return titan != null;
    }

    public int GetNumTitans(TitanElementType element)
    {
        return FindTitansAvailable(t => t.elementType == element, false).Count;
    }

    /// <summary>The level of the player's titan shrine, 0 without one.</summary>
    public int TitanShrineLevel
    {
        get { var shrine = FindShrine(); return shrine != null ? shrine.level : 0; }
    }

    /// <summary>The highest titan level the shrine allows.</summary>
    public int TitanLevelCap
    {
        // Without a shrine, titans are capped at level 1.
        get { var shrine = FindShrine(); return shrine != null ? shrine.maxTitanLevel : 1; }
    }

    private BuildingTemplate FindShrine()
    {
        var owner = Profile.EntitiesOwner;
        BuildingTemplate best = null;
        if (owner == null) return null;
        foreach (var e in owner.Entities)
        {
            var template = e.IsRemoved ? null : e.TemplateAsBuilding;
            // Takes the highest-level non-removed building whose template allows titans
            // (maxTitanLevel above 0); a tie keeps the first one found.
            if (template != null && template.maxTitanLevel > 0 && (best == null || template.level > best.level)) best = template;
        }
        return best;
    }
}
