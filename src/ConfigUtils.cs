/*
 * Static helpers over the game config. Per-environment arrays resolve through Pick, which scores
 * each candidate with Score and Key against the running client and keeps the best one. The other
 * helpers build small config records, read reward, material, chest and bundle fields, compare
 * rewards and strings, and derive seeded flags. Several read Session.Instance.Profile or
 * Config.Shared, so they need a session or loaded config; HasCap and
 * GetRoosterCountForShopCategory check Session.HasProfile first and fall back without one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using com.torvinex.wolf.config;
using UnityEngine;
using CfgBounds = com.torvinex.wolf.config.Bounds;

/// <summary>
/// Helpers over the game config: resolving per-environment values, building small config records,
/// reading materials, flags and bundles, and comparing config items.
/// </summary>
public static class ConfigUtils
{
    // ---- Per-environment values: the most specific candidate that matches this client wins. ----

    /// <summary>
    /// Score of a candidate's keys against this client: -1 when a set key differs, else the number of
    /// keys it sets (so a candidate naming the environment beats a catch-all one).
    /// </summary>
    private static int Score(string environment, string buildEnv, string envGroup, DevicePlatform platform, string lang)
    {
        // Example: a candidate that names this environment and Android and nothing else scores 2.
        // A catch-all with no keys scores 0. One that names another environment scores -1.
        int score = 0;
        if (!Key(environment, EnvironmentPrefs.environment, ref score)) return -1;
        // buildEnv is matched against the app's default environment, not the selected one.
        if (!Key(buildEnv, AppConfig.DEFAULT_ENVIRONMENT, ref score)) return -1;
        if (!string.IsNullOrEmpty(envGroup))
        {
            AppConfig.EnvConfig env;
            // The group comes from the env config of the selected environment. An environment
            // missing from envConfigs has no group, so any envGroup rejects it.
            string group = AppConfig.envConfigs.TryGetValue(EnvironmentPrefs.environment, out env) ? env.group : null;
            if (!string.Equals(envGroup, group, StringComparison.OrdinalIgnoreCase)) return -1;
            score++;
        }
        if (platform != DevicePlatform.UnknownPlatform)
        {
            // Any platform other than Android rejects the candidate; Android counts as one key.
            if (platform != DevicePlatform.Android) return -1;
            score++;
        }
        // An empty lang passes without scoring, because Key returns before comparing.
        if (!Key(lang, string.IsNullOrEmpty(lang) ? null : DeviceSettings.Language, ref score)) return -1;
        return score;
    }

    private static bool Key(string wanted, string actual, ref int score)
    {
        // An unset key matches every client and adds nothing to the score.
        if (string.IsNullOrEmpty(wanted)) return true;
        // The comparison ignores case.
        if (!string.Equals(wanted, actual, StringComparison.OrdinalIgnoreCase)) return false;
        score++;
        return true;
    }

    private static T Pick<C, T>(C[] candidates, T defaultValue, Func<C, int> score, Func<C, T> value) where C : class
    {
        int best = -1;
        T result = defaultValue;
        if (candidates != null)
        {
            foreach (C c in candidates)
            {
                // Null and rejected candidates score -1, which cannot beat the starting best of
                // -1, so when nothing matches the default comes back.
                int s = c != null ? score(c) : -1;
                // Strict greater-than keeps the earlier of two candidates with the same score.
                if (s > best)
                {
                    best = s;
                    result = value(c);
                }
            }
        }
        return result;
    }

    public static bool Resolve(this EnvironmentBool[] values, bool defaultValue = false)
    {
        return Pick(values, defaultValue, c => Score(c.environment, c.buildEnv, c.envGroup, c.platform, c.lang), c => c.value);
    }

    public static int Resolve(this EnvironmentInt[] values, int defaultValue = 0)
    {
        // Int, long and seconds values ignore language: null as lang never rejects a candidate and
        // never scores.
        return Pick(values, defaultValue, c => Score(c.environment, c.buildEnv, c.envGroup, c.platform, null), c => c.value);
    }

    public static long Resolve(this EnvironmentLong[] values, long defaultValue = 0)
    {
        return Pick(values, defaultValue, c => Score(c.environment, c.buildEnv, c.envGroup, c.platform, null), c => c.value);
    }

    public static int Resolve(this EnvironmentSeconds[] values, int defaultValue = 0)
    {
        return Pick(values, defaultValue, c => Score(c.environment, c.buildEnv, c.envGroup, c.platform, null), c => c.value);
    }

    public static string Resolve(this EnvironmentString[] values, string defaultValue = null)
    {
        return Pick(values, defaultValue, c => Score(c.environment, c.buildEnv, c.envGroup, c.platform, c.lang), c => c.value);
    }

    // ---- Small records ----

    public static Resource CreateResource(ResourceType type, int amount)
    {
        return new Resource { type = type, amount = amount };
    }

    public static Vector2f CreateVector2f(float x, float y)
    {
        return new Vector2f { x = x, y = y };
    }

    public static CfgBounds CreateBounds(Vector2f min, Vector2f size)
    {
        return new CfgBounds { min = min, size = size };
    }

    public static bool HasCost(this Resource cost)
    {
        // A zero or negative amount counts as no cost.
        return cost != null && cost.amount > 0;
    }

    public static bool HasRange(this FloatRange range)
    {
        // A range with both ends at zero counts as unset.
        return range != null && (range.min != 0 || range.max != 0);
    }

    public static bool HasRange(this IntRange range)
    {
        return range != null && (range.min != 0 || range.max != 0);
    }

    public static bool HasRange(this SecondRange range)
    {
        return range != null && (range.min != 0 || range.max != 0);
    }

    /// <summary>min &lt;= value &lt;= max; a max below min leaves the range open upwards.</summary>
    public static bool InRangeInclusive(this IntRange range, int value)
    {
        // Example: min 3 with max 0 accepts 5 and rejects 2; min 3 with max 5 rejects 6. A null
        // range accepts nothing.
        return range != null && value >= range.min && (range.max < range.min || value <= range.max);
    }

    /// <summary>Whether the player's stock of the resource is capped (gold by storage, mithril by what is owned).</summary>
    public static bool HasCap(ResourceType type)
    {
        if (Session.HasProfile)
        {
            // A negative cap from the profile means the resource is uncapped.
            return Session.Instance.Profile.Resources.GetCap(type) >= 0;
        }
        // Without a profile, only gold and mithril count as capped.
        return type == ResourceType.Gold || type == ResourceType.Mithril;
    }

    // ---- Ids and names ----

    private static readonly Dictionary<Type, FieldInfo> idFields = new Dictionary<Type, FieldInfo>();

    /// <summary>The "id" of any config item, or null.</summary>
    public static string GetId(this raksha.RakshaItem item)
    {
        if (item == null)
        {
            return null;
        }
        Type type = item.GetType();
        FieldInfo field;
        // The public instance field named id is looked up once per runtime type and cached,
        // including a null result for types without one.
        if (!idFields.TryGetValue(type, out field))
        {
            field = type.GetField("id", BindingFlags.Public | BindingFlags.Instance);
            idFields[type] = field;
        }
        // An id that is not a string yields null.
        return field != null ? field.GetValue(item) as string : null;
    }

    public static int GetPoolSize(this AssetPoolConfig pool)
    {
        if (pool == null)
        {
            return 0;
        }
        // Low general LOD takes the low-LOD size; every other level takes the high-LOD size.
        return WolfDevice.GeneralLOD == ELODLevel.Low ? pool.sizeLowLOD : pool.sizeHighLOD;
    }

    public static string GetChestName(string chestId)
    {
        ClientChestTemplate chest = Config.Shared.GetClientChestById(chestId);
        // The name field is read by reflection. A missing chest or an empty name falls back to
        // translating the chest id itself.
        string name = chest != null ? GetField<string>(chest, "name") : null;
        return Lang.Tran(string.IsNullOrEmpty(name) ? chestId : name);
    }

    private static T GetField<T>(object item, string name) where T : class
    {
        FieldInfo f = item.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
        return f != null ? f.GetValue(item) as T : null;
    }

    // ---- Titan materials ----

    public static string GetName(MaterialReward reward)
    {
        return reward != null && reward.material != null ? Lang.Tran(reward.material.name) : string.Empty;
    }

    public static string GetName(EvolutionMaterialReward reward)
    {
        return reward != null && reward.evolutionMaterial != null ? Lang.Tran(reward.evolutionMaterial.name) : string.Empty;
    }

    public static UnityAsset GetUiImage(this MaterialReward reward)
    {
        return reward != null && reward.material != null ? reward.material.uiImage : null;
    }

    public static UnityAsset GetUiImage(EvolutionMaterialReward reward)
    {
        return reward != null && reward.evolutionMaterial != null ? reward.evolutionMaterial.uiImage : null;
    }

    public static UnityAsset GetEvoPrefab(EvolutionMaterialReward reward)
    {
        return reward != null && reward.evolutionMaterial != null ? reward.evolutionMaterial.evoPrefab : null;
    }

    public static ScalingSprite GetScalingSprite(MaterialReward reward)
    {
        return reward != null && reward.material != null ? reward.material.uiScalingSprite : null;
    }

    public static TitanElementType GetElementType(MaterialReward reward)
    {
        // A missing reward or material reads as wildcard, which ElementsMatch pairs with every
        // element.
        return reward != null && reward.material != null ? reward.material.materialElement : TitanElementType.TitanElementWildcard;
    }

    public static int GetExperienceAmount(this MaterialReward reward)
    {
        // experienceGiven is truncated to an int.
        return reward != null && reward.material != null ? (int)reward.material.experienceGiven : 0;
    }

    /// <summary>Wildcard matches every element.</summary>
    public static bool ElementsMatch(TitanElementType a, TitanElementType b)
    {
        return a == b || a == TitanElementType.TitanElementWildcard || b == TitanElementType.TitanElementWildcard;
    }

    /// <summary>Whether the titan is one of the filter's titans; no filter lets every titan through.</summary>
    public static bool TitansMatch(TitanTemplate titan, EvolutionTitansFilter filter)
    {
        // A null titan never matches, even when there is no filter.
        return titan != null && (filter == null || filter.titans_id.Contains(titan.id));
    }

    // ---- Bundles ----

    public static UnityAssetBundle GetBakedBundle(this UnityAsset asset)
    {
        // Gives null when there is no asset, no bundle id or no baked shared config.
        if (asset == null || string.IsNullOrEmpty(asset.bundle_id) || Config.SharedBaked == null)
        {
            return null;
        }
        return Config.SharedBaked.GetUnityAssetBundleById(asset.bundle_id);
    }

    /// <summary>Assets without a bundle, or in a core bundle, ship with the app.</summary>
    public static bool IsCore(this UnityAsset asset)
    {
        if (asset == null || string.IsNullOrEmpty(asset.bundle_id) || asset.bundle_id == Constants.ASSET_BUNDLE_CORE)
        {
            return true;
        }
        UnityAssetBundle bundle = GetBakedBundle(asset);
        // When the baked lookup gives no bundle, the asset counts as not core. The Android core
        // flag counts on every platform.
        return bundle != null && (bundle.core || bundle.coreAndroid);
    }

    // ---- Rewards, battles, shop ----

    /// <summary>
    /// Two rewards stack in the inventory when they are the same kind of reward for the same item:
    /// equal ids, and equal values of the reward's own fields (a currency's type and amount, a
    /// level); a chest's quantity is left out, as the stack counts it.
    /// </summary>
    public static bool CanAggregateInventory(BaseReward a, BaseReward b)
    {
        if (a == null || b == null || a.GetType() != b.GetType())
        {
            return false;
        }
        foreach (FieldInfo f in a.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Compared fields are every public string field whose name ends in _id, plus every
            // field declared by a BaseReward subclass except quantity. Fields declared on
            // BaseReward itself count only as _id strings. So two chests that differ only in
            // quantity aggregate.
            bool own = f.DeclaringType != typeof(BaseReward) && typeof(BaseReward).IsAssignableFrom(f.DeclaringType) && f.Name != "quantity";
            if (((f.FieldType == typeof(string) && f.Name.EndsWith("_id")) || own) && !SameValue(f.GetValue(a), f.GetValue(b)))
            {
                return false;
            }
        }
        return true;
    }

    static bool SameValue(object a, object b)
    {
        // Resource fields compare by type and amount rather than through Equals. Other values use
        // object.Equals, which also treats two nulls as equal.
        var ra = a as Resource;
        var rb = b as Resource;
        if (ra != null && rb != null)
        {
            return ra.type == rb.type && ra.amount == rb.amount;
        }
        return Equals(a, b);
    }

    /// <summary>The first PvP battle config for the castle level, past the current streak, that gives a chest.</summary>
    public static PVPBattleConfig FindNextPvpBattleConfigWithChest(int castleLevel, int battleStreak)
    {
        // Only stages strictly above the streak count, and the lowest such stage wins. Null means
        // no later stage at this castle level gives a chest.
        return Config.Shared.pvpBattleConfig
            .Where(c => c.castleLevel == castleLevel && c.battleStage > battleStreak && !string.IsNullOrEmpty(c.chest_id))
            .OrderBy(c => c.battleStage)
            .FirstOrDefault();
    }

    /// <summary>How many items of the shop category the player can build now (the shop's badge count).</summary>
    public static int GetRoosterCountForShopCategory(ShopCategory category)
    {
        if (category == null || !Session.HasProfile)
        {
            return 0;
        }
        var context = new RequirementContext(Session.Instance.Profile);
        int count = 0;
        foreach (ShopCategoryItem item in category.items)
        {
            // Items without a building or cost, and buildings priced in premium, are never
            // counted.
            if (item.building == null || item.building.cost == null || item.building.cost.type == ResourceType.Premium)
            {
                continue;
            }
            // One context is reused and retargeted at each building before it is evaluated.
            context.Target = item.building;
            Requirements.EvalResult result = Requirements.EvalBuilding(context);
            // A building that fails only on cost still counts, so the badge includes buildings the
            // player cannot yet afford.
            if (result.Passed || result.IsCostRelatedRequirementOnly())
            {
                count++;
            }
        }
        return count;
    }

    public static int CalcMithrilUsed(MithrilUpgradeData data, int level)
    {
        if (data == null)
        {
            return 0;
        }
        int used = 0;
        // Sums the mithril costs of the first level entries and stops at the end of the array.
        // Example: level 2 with mithril costs of 10 then 20 gives 30; level 0 gives 0.
        for (int i = 0; i < level && i < data.levels.Length; i++)
        {
            used += data.levels[i].costs.Where(c => c != null && c.type == ResourceType.Mithril).Sum(c => c.amount);
        }
        return used;
    }

    // ---- Colours and flags ----

    /// <summary>The role's colour, or null when it has none.</summary>
    public static Color? GetRoleColor(AllianceRole role)
    {
        // A missing role or an empty colour string gives null rather than a default colour.
        return role != null && !string.IsNullOrEmpty(role.color) ? StringUtils.GetColorFromHexString(role.color) : (Color?)null;
    }

    public static void SetRaritySpriteColour(UIWidget sprite, Rarity rarity)
    {
        if (sprite && rarity != null)
        {
            sprite.color = StringUtils.GetColorFromHexString(rarity.colour);
        }
    }

    /// <summary>A flag picked from the configured avatars, the same for the same seed.</summary>
    public static PersonalFlag RandomPersonalFlag(string seed)
    {
        // A null seed maps to 0. Other strings go through StableHash, so the same text gives the
        // same flag across runs, which string.GetHashCode does not promise.
        return RandomPersonalFlag(seed == null ? 0 : StableHash(seed));
    }

    public static PersonalFlag RandomPersonalFlag(int seed)
    {
        AvatarTemplate[] avatars = Config.Shared.avatars;
        var flag = new PersonalFlag();
        // With no avatars configured, the flag comes back with no avatar id set.
        if (avatars.Length > 0)
        {
            flag.avatar_id = avatars[Index(seed, avatars.Length)].id;
        }
        return flag;
    }

    /// <summary>An alliance flag of configured colours and emblem, the same for the same seed.</summary>
    public static AllianceFlag RandomAllianceFlag(int seed)
    {
        GameConfig cfg = Config.Shared;
        var flag = new AllianceFlag();
        // One seeded generator draws background, foreground, then emblem, in that order;
        // reordering the draws changes the flag that every seed yields. Background and foreground
        // may come out equal.
        var random = new System.Random(seed);
        if (cfg.flagColours.Length > 0)
        {
            flag.background_id = cfg.flagColours[random.Next(cfg.flagColours.Length)].id;
            flag.foreground_id = cfg.flagColours[random.Next(cfg.flagColours.Length)].id;
        }
        if (cfg.emblems.Length > 0)
        {
            flag.emblem_id = cfg.emblems[random.Next(cfg.emblems.Length)].id;
        }
        return flag;
    }

    private static int Index(int seed, int count)
    {
        // Casting to uint keeps the index non-negative for negative seeds. Example: seed -1
        // becomes 4294967295, which modulo 3 gives 0.
        return (int)((uint)seed % (uint)count);
    }

    private static int StableHash(string s)
    {
        unchecked
        {
            int h = 23;
            foreach (char c in s)
            {
                // Overflow wraps inside unchecked. Example: "a" gives 23 × 31 + 97 = 810.
                h = h * 31 + c;
            }
            return h;
        }
    }

    // ---- Text ----

    /// <summary>"a, b and c" (or "or"), localised.</summary>
    public static string CreateListString(IList<string> items, bool useAnd)
    {
        if (items == null || items.Count == 0)
        {
            return string.Empty;
        }
        if (items.Count == 1)
        {
            // A single item comes back as it is, with no joining word.
            return items[0];
        }
        string last = useAnd ? Lang.Tran("list-and", "and") : Lang.Tran("list-or", "or");
        // Example: a, b, c with useAnd give "a, b and c"; two items give "a and b" with no comma.
        // The joining word goes through Lang.Tran, with "and" or "or" as the fallback text.
        return string.Join(", ", items.Take(items.Count - 1)) + " " + last + " " + items[items.Count - 1];
    }

    /// <summary>Compares strings with digit runs as numbers, so "g2" sorts before "g10".</summary>
    public static int NaturalSortCompare(string a, string b)
    {
        if (a == null || b == null)
        {
            // CompareOrdinal orders null before any string and treats two nulls as equal.
            return string.CompareOrdinal(a, b);
        }
        int i = 0, j = 0;
        while (i < a.Length && j < b.Length)
        {
            if (char.IsDigit(a[i]) && char.IsDigit(b[j]))
            {
                int si = i, sj = j;
                while (i < a.Length && char.IsDigit(a[i])) i++;
                while (j < b.Length && char.IsDigit(b[j])) j++;
                // Leading zeros are stripped, so 007 and 7 compare equal and the scan goes on.
                string na = a.Substring(si, i - si).TrimStart('0'), nb = b.Substring(sj, j - sj).TrimStart('0');
                // A longer digit run is the larger number; runs of equal length compare digit by
                // digit, so runs too long for an int still work. Example: g2 against g10 compares
                // 2 with 10, length 1 against 2, so g2 sorts first.
                int c = na.Length != nb.Length ? na.Length.CompareTo(nb.Length) : string.CompareOrdinal(na, nb);
                if (c != 0) return c;
            }
            else
            {
                // Other characters compare by UTF-16 code unit, so case matters and uppercase
                // sorts before lowercase.
                int c = a[i].CompareTo(b[j]);
                if (c != 0) return c;
                i++;
                j++;
            }
        }
        // When one string runs out, the one with characters left is larger, so a sorts before ab.
        return (a.Length - i).CompareTo(b.Length - j);
    }
}
