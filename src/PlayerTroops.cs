/*
 * Tracks owned troop levels by upgrade path id, a single in-progress upgrade (a path id plus a
 * finish time in Unix milliseconds) and the saved battle setup, all copied to and from the player
 * transfer object. Troop templates are looked up in the shared config by path id and level. This
 * means owned troops, the upgrading troop and power totals are all derived when asked for. Loading
 * or saving a battle setup raises BattleSetupChanged.
 */
using System;
using System.Collections.Generic;
using ClientSimulation;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

/// <summary>
/// The player's troops: the level owned of each troop upgrade path, the one upgrade in progress and
/// the saved battle setup (squads) used when attacking.
/// </summary>
public class PlayerTroops : PlayerComponent
{
    private readonly Dictionary<string, int> levels = new Dictionary<string, int>();
    /// <summary>
    /// Null or empty means no upgrade is running, and only one path can be upgrading at a time.
    /// </summary>
    private string upgradingPath;
    private long upgradeFinishTime;

    public BattleSetupTO BattleSetup = new BattleSetupTO();
    public event Action BattleSetupChanged;

    public override void PopulateFromTO(PlayerTO to)
    {
        levels.Clear();
        if (to.troopLevels != null)
            foreach (var t in to.troopLevels) levels[t.upgradePathId] = t.level;
        upgradingPath = to.upgradingTroopPath;
        upgradeFinishTime = to.upgradingTroopFinishTime;
        BattleSetup = to.battleSetup ?? new BattleSetupTO();
        if (BattleSetupChanged != null) BattleSetupChanged();
    }

    public override void PopulateToTO(PlayerTO to)
    {
        var list = new List<TroopLevelTO>();
        foreach (var pair in levels) list.Add(new TroopLevelTO { upgradePathId = pair.Key, level = pair.Value });
        to.troopLevels = list.ToArray();
        to.upgradingTroopPath = upgradingPath;
        to.upgradingTroopFinishTime = upgradeFinishTime;
        to.battleSetup = BattleSetup;
    }

    public int GetOwnedTroopLevel(UpgradePath path)
    {
        int level;
        return path != null && levels.TryGetValue(path.id, out level) ? level : 0;
    }

    /// <summary>The troop of path at the owned level, null when not owned.</summary>
    public TroopTemplate GetOwnedTroopTemplate(UpgradePath path)
    {
        int level = GetOwnedTroopLevel(path);
        return level > 0 ? TroopAt(path, level) : null;
    }

    private static TroopTemplate TroopAt(UpgradePath path, int level)
    {
        // Returns the first troop matching both path and level, or null when the path has no
        // template for that level.
        return Array.Find(Config.Shared.troops, t => t.upgradePath_id == path.id && t.level == level);
    }

    /// <summary>Owns the troop's level, if it is above the level already owned.</summary>
    public void UnlockTroopLevel(TroopTemplate troop)
    {
        if (troop == null || troop.upgradePath == null) return;
        // The owned level is never lowered, so unlocking a lower troop leaves it as it is.
        if (troop.level > GetOwnedTroopLevel(troop.upgradePath)) levels[troop.upgradePath.id] = troop.level;
    }

    public List<TroopTemplate> GetTroopsAvailable()
    {
        var list = new List<TroopTemplate>();
        foreach (var pair in levels)
        {
            // Paths whose id no longer resolves, or whose owned level has no template, are left
            // out.
            var path = Config.Shared.GetUpgradePathById(pair.Key);
            var troop = path != null ? GetOwnedTroopTemplate(path) : null;
            if (troop != null) list.Add(troop);
        }
        return list;
    }

    public void StartTroopUpgrade(UpgradePath path, DateTime timeNow)
    {
        var next = TroopAt(path, GetOwnedTroopLevel(path) + 1);
        upgradingPath = path.id;
        // The finish time is now plus the next level's upgrade seconds in milliseconds, so 90
        // seconds adds 90000. With no next-level template, the finish time is now.
        upgradeFinishTime = DateUtils.DateTimeToUnixMSTimestamp(timeNow) + (next != null ? (long)next.upgradeSecs * 1000 : 0);
    }

    public TroopTemplate FindUpgradingTroop()
    {
        if (string.IsNullOrEmpty(upgradingPath)) return null;
        var path = Config.Shared.GetUpgradePathById(upgradingPath);
        // The target level is the owned level plus one, so this must be read before
        // FinishTroopUpgrade raises the owned level.
        return path != null ? TroopAt(path, GetOwnedTroopLevel(path) + 1) : null;
    }

    public TimeSpan FindUpgradeFinishTimeLeft()
    {
        if (string.IsNullOrEmpty(upgradingPath)) return TimeSpan.Zero;
        var left = TimeSpan.FromMilliseconds(upgradeFinishTime - ServerTime.Instance.GetCurrentTimeLong());
        // A finish time already passed gives a negative remainder, which is clamped to zero.
        return left > TimeSpan.Zero ? left : TimeSpan.Zero;
    }

    public void FinishTroopUpgrade(TroopTemplate troop)
    {
        UnlockTroopLevel(troop);
        upgradingPath = null;
        upgradeFinishTime = 0;
    }

    public List<Squad> GetSquads()
    {
        var squads = new List<Squad>();
        if (BattleSetup.squads != null)
            foreach (var s in BattleSetup.squads) squads.Add(Squad.CreateFromTO(s));
        return squads;
    }

    /// <summary>Drops saved squads whose troop is no longer owned.</summary>
    public void ValidateSquads()
    {
        if (BattleSetup.squads == null) return;
        // Keeps squads whose troop config id still resolves in the shared config and removes null
        // entries.
        BattleSetup.squads = Array.FindAll(BattleSetup.squads, s => s != null && Config.Shared.GetTroopById(s.troopConfigId) != null);
    }

    public void SaveBattleSetup(BattleSetupTO setup)
    {
        BattleSetup = setup ?? new BattleSetupTO();
        // A null setup becomes an empty one, so GetSquads and ValidateSquads can read it after
        // this without a null check.
        if (BattleSetupChanged != null) BattleSetupChanged();
    }

    /// <summary>Gives setup the saved squads and the owned troops.</summary>
    public void PopulateToBattleSetup(WorldSetup setup)
    {
        setup.SquadsGiven = GetSquads();
        setup.TroopsAvailable = GetTroopsAvailable();
    }

    public int OffensivePower
    {
        get { int power = 0; foreach (var t in GetTroopsAvailable()) power += t.offensivePower; return power; }
    }

    public int DefensivePower
    {
        get
        {
            var owner = Profile.EntitiesOwner;
            float power = 0f;
            // Sums the defensive power of every non-removed building, then truncates the float
            // total to an int.
            if (owner != null) foreach (var e in owner.Entities) if (!e.IsRemoved && e.TemplateAsBuilding != null) power += e.TemplateAsBuilding.defensivePower;
            return (int)power;
        }
    }
}
