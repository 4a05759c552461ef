/*
 * Static helpers that combine a titan's template data with the current session profile. Most
 * level-based queries clamp the requested level to the upgrade path's last index and walk down
 * toward level 0. They either count the levels that carry a kind of effect or return the first
 * level that does, using three shared predicates. Other helpers build NGUI portrait widgets and
 * compute mastery-star and trial progress from per-titan stats. The rest estimate upgrade costs
 * and build localised strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.torvinex.wolf.config;
using UnityEngine;

public static class TitanUtils
{
    /// <summary>
    /// Shared filters for FindLevelDecendingFrom; each one treats a null or empty effect array as
    /// no effect at that level.
    /// </summary>
    private static Predicate<TitanUpgradePathLevel> defenceBuildingEffectsPredicate = 
        delegate(TitanUpgradePathLevel l)
        {
            return l.defenceBuildingEffects != null && l.defenceBuildingEffects.Length > 0;
        };

    private static Predicate<TitanUpgradePathLevel> battleTroopEffectsPredicate = 
        delegate(TitanUpgradePathLevel l)
        {
            return l.battleTroopEffects != null && l.battleTroopEffects.Length > 0;
        };

    private static Predicate<TitanUpgradePathLevel> battleSquadEffectsPredicate =
        delegate(TitanUpgradePathLevel l)
        {
            return l.battleSquadEffects != null && l.battleSquadEffects.Length > 0;
        };
    
    /// <summary>
    /// Spell i pairs titan.spells[i] with the i-th entry of the level's spellLevels, and entries
    /// beyond the template count are skipped. Example: spellLevels {2,0,1} with three templates and
    /// the default flag gives two spells, at levels 2 and 1.
    /// </summary>
    public static List<Spell> GetSpells(TitanTemplate titan, int level, Rarity titanRarity, bool includeLevelZero = false) {
        List<Spell> result = new List<Spell>();
        TitanUpgradePath path = titan.upgradePath;
        
        // Clamp to the last defined level; a negative level, or an empty path that clamps to -1,
        // returns an empty list.
        level = Mathf.Min(level, path.levels.Length - 1);

        if (level >= 0) {
            SpellTemplate[] spellTemplates = titan.spells;
            uint[] levels = path.levels[level].spellLevels;
            
            int numLevels = levels.Length;
            for (int i = 0; i < numLevels; i++) {
                if (i < spellTemplates.Length) {
                    SpellTemplate spellTemplate = spellTemplates[i];
                    uint spellLevel = levels[i];
                    if (spellLevel > 0 || includeLevelZero) {
                        result.Add(new Spell(spellTemplate, titanRarity, (int)spellLevel));
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Given a titan level, calculate the defensive building rank where 0
    /// is default no upgrade level, 1 is the first.
    /// </summary>
    public static int CalcDefensiveBuildingRank(TitanTemplate titan, int level) {
        int rank = 0;
        
        TitanUpgradePathLevel[] levels = titan.upgradePath.levels;
        // Every level up to the clamped one that grants building effects adds one. Example: with
        // effects at levels 2 and 5, level 6 gives rank 2, level 4 gives rank 1 and level 1 gives
        // 0.
        int max = Mathf.Min(level, levels.Length - 1);
        for (int i = max; i >= 0; i--) {
            TitanUpgradePathLevel pathLevel = levels[i];
            if (pathLevel.defenceBuildingEffects != null && pathLevel.defenceBuildingEffects.Length > 0) {
                rank++;
            }
        }

        return rank;
    }

    /// <summary>
    /// Given a titan level, calculate the battle troop rank where 0
    /// is the default no upgrade level, 1 is first.
    /// </summary>
    public static int CalcBattleTroopRank(TitanTemplate titan, int level) {
        int rank = 0;
        
        TitanUpgradePathLevel[] levels = titan.upgradePath.levels;
        // Same counting as the building rank, but over battleTroopEffects; a negative level never
        // enters the loop and returns 0.
        int max = Mathf.Min(level, levels.Length - 1);
        for (int i = max; i >= 0; i--) {
            TitanUpgradePathLevel pathLevel = levels[i];
            if (pathLevel.battleTroopEffects != null && pathLevel.battleTroopEffects.Length > 0) {
                rank++;
            }
        }

        return rank;
    }

    /// <summary>
    /// Lookup through a titan upgrade path for any defense effects. Search backwards from the current level as the latest
    /// defensive effect may take effect on an earlier level than the highest level.
    /// </summary>
    public static EffectTemplate[] FindDefenceBuildingEffects(TitanTemplate titan, int level) {
        TitanUpgradePathLevel pathLevel = FindLevelDecendingFrom(titan, level, defenceBuildingEffectsPredicate);

        // An empty array, not null, comes back when no level up to the requested one has building
        // effects.
        return pathLevel != null ? pathLevel.defenceBuildingEffects : new EffectTemplate[0];
    }

    public static EffectTemplate[] FindBattleTroopEffects(TitanTemplate titan, int level) {
        TitanUpgradePathLevel pathLevel = FindLevelDecendingFrom(titan, level, battleTroopEffectsPredicate);

        return pathLevel != null ? pathLevel.battleTroopEffects : new EffectTemplate[0];
    }

    public static EffectTemplate[] FindBattleSquadEffects(TitanTemplate titan, int level) {
        // The titan's allTroopEffects come first, followed by the squad effects of the nearest
        // qualifying level at or below the given one. With no qualifying level only
        // allTroopEffects is returned, and with no general effects the level's own array is
        // returned without copying.
        TitanUpgradePathLevel pathLevel = FindLevelDecendingFrom(titan, level, battleSquadEffectsPredicate);
        if (pathLevel != null) {
            if (titan.allTroopEffects.Length > 0) {
                // Add the titan general troop effects if there are any
                List<EffectTemplate> l = new List<EffectTemplate>(titan.allTroopEffects);
                l.AddRange(pathLevel.battleSquadEffects);
                return l.ToArray();
            }
            return pathLevel.battleSquadEffects;
        }
        return titan.allTroopEffects;
    }

    private static TitanUpgradePathLevel FindLevelDecendingFrom(TitanTemplate titan, int level, Predicate<TitanUpgradePathLevel> predicate) {
        TitanUpgradePathLevel[] levels = titan.upgradePath.levels;
        // Returns the highest level at or below the clamped level that satisfies the predicate, or
        // null if none does or the level is negative.
        int max = Mathf.Min(level, levels.Length - 1);
        for (int i = max; i >= 0; i--) {
            TitanUpgradePathLevel pathLevel = levels[i];
            if (predicate(pathLevel)) {
                return pathLevel;
            }
        }
        return null;
    }
    
    /// <summary>
    /// Return the upgrade path level for the given titan level, or null if it is beyond the upgrade path.
    /// </summary>
    public static TitanUpgradePathLevel GetUpgradePathLevel(TitanTemplate titan, int titanLevel) {
        TitanUpgradePathLevel[] levels = titan.upgradePath.levels;
        // Unlike GetLevel this doesn't clamp, so a level past the end of the path gives null.
        if (titanLevel < levels.Length) {
            return levels[titanLevel];
        }
        return null;
    }

    public static List<EntityStat> GetBattleTroopStats(TitanTemplate titan, int titanLevel) {
        if (titan.battleTroop == null) {
            // leader board ai titans can have a null battletropp
            return new List<EntityStat>();
        }
        EffectTemplate[] battleTroopEffects = TitanUtils.FindBattleTroopEffects(titan, titanLevel);

        // Falls back to the current profile's world when no primary world exists.
        TileWorld world = TileWorld.Primary;
        if (world == null) {
            world = UserProfile.Current.World;
        }

        // A temporary troop entity is created at (-100, -100) so that this level's troop effects
        // can be cast on it. It is removed before its stats are generated, and the settings still
        // reference it.
        TileEntity entity = world.Factory.Add(titan.battleTroop, world.Owners.UserOwner, 0, -100f, -100f, 0f);
        CastData cast = CastData.CreateSelfCast(entity);
        
        foreach (EffectTemplate battleTroopEffect in battleTroopEffects) {
            world.EffectsCaster.Add(cast, battleTroopEffect);
        }

        entity.RemoveImmediately();

        EntityStatSettings settings = new EntityStatSettings();
        settings.Entity = entity;

        return EntityStatDisplayUtils.GenerateStats(titan.battleTroop, settings, true);
    }

    /// <summary>
    /// Add a suitable fullscreen background/portrait to the specified gameobject.
    /// </summary>
    public static GameObject CreateFullScreenBackground(GameObject parent, TitanTemplate titan) {
        GameObject target = ResourceLoader.Instance.LoadUIPrefabInto(parent, titan.backgroundPrefab);

        // A loaded prefab with a TitanBackground component is set up for this titan; a prefab
        // without one is used as it is.
        if (target && target.GetComponent<TitanBackground>() != null) {
            target.GetComponent<TitanBackground>().Setup(titan);
        }
        
        // fall back to the old portrait based image
        if (!target && titan.fullscreenPortrait != null) {
            target = NGUITools.AddChild(parent);
            UITexture texture = target.AddComponent<UITexture>();
            SetWidgetForPortrait(texture);
            texture.mainTexture = ResourceLoader.Instance.Load(titan.fullscreenPortrait, false) as Texture2D;
        }

        // Only an object produced by the prefab or the portrait fallback is activated; with
        // neither, the empty target is returned.
        if (target) {
            target.SetActive(true);
        }
        
        return target;
    }

    /// <summary>
    /// Same as CreateFullScreenBackground but with explicit support for loading old texture/gameobject titan
    /// assets in addition to newer sprite based ones.
    /// Also sets Widget specific settings aren't correct for the old behaviour.
    /// </summary>
    public static GameObject CreateFloatingPortrait(GameObject parent, TitanTemplate titan, int depth=10) {
        if (titan == null) {
            return null;
        }
        
        // The asset type picks the widget: a Sprite gets a UI2DSprite, a Texture2D gets a
        // UITexture, and a GameObject is added as a child through NGUITools. Any other result,
        // including a failed load, only logs a warning and returns null.
        UnityEngine.Object asset = ResourceLoader.Instance.Load(titan.largePortrait, false);
        
        GameObject target = null;
        if (asset is Sprite) {
            Sprite sprite = asset as Sprite;
            target = NGUITools.AddChild(parent);
            UI2DSprite widget = target.AddComponent<UI2DSprite>();
            SetWidgetForPortrait(widget);
            widget.transform.localPosition = Vector3.zero;
            widget.depth = depth;
            widget.sprite2D = sprite;
        }
        else if (asset is Texture2D) {
            Texture2D texture = asset as Texture2D;
            target = NGUITools.AddChild(parent);
            UITexture widget = target.AddComponent<UITexture>();
            SetWidgetForPortrait(widget);
            widget.transform.localPosition = Vector3.zero;
            widget.pivot = UIWidget.Pivot.BottomLeft;
            widget.depth = depth;
            // Attach the AutoReleaseUITexture script to the texture so that
            // when the UI portrait object is destroyed, we also unload the
            // Texture asset it uses.
            AutoReleaseUITexture autoRelease = target.AddComponent<AutoReleaseUITexture>();
            autoRelease.Set(texture);
            // Special case: some older titan icons are far too small
            if (widget.width < 200) {
                widget.width *= 2;
                widget.height *= 2;
            }
        }
        else if (asset is GameObject) {
            target = NGUITools.AddChild(parent, asset as GameObject);
        }
        else {
            Logger.WarnCh("asset", "Missing appropriate portrait for titan: " + titan.id + " " + asset);
        }

        return target;
    }

    /// <summary>
    /// Anchors the widget at its bottom-left corner and sizes it to 1280×720, before callers apply
    /// their own depth and position.
    /// </summary>
    private static void SetWidgetForPortrait(UIWidget widget) {
        widget.pivot = UIWidget.Pivot.BottomLeft;
        // default for titan portraits
        widget.width = 1280;
        widget.height = 720;
    }
    
    /// <summary>
    /// Given a gameobject for which CreateFloatingPortrait was called for, handle flipping
    /// the titan so it faces the other way.
    /// </summary>
    public static void FlipFloatingPortrait(GameObject target, float scale=1f) {
        // Negates only x, and the result replaces any existing localScale. Example: scale 1.5
        // gives (-1.5, 1.5, 1).
        Vector3 scaleVal = new Vector3(scale, scale, 1f);
        
        scaleVal.x = -scaleVal.x;
        target.transform.localScale = scaleVal;
    }

    public static int GetMaxMana(TitanTemplate titan, int level) {
        return titan.maxMana;
    }
    
    public static int GetStartingMana(TitanTemplate titan, int level) {
        // Adds the clamped level's extraMana to the template's startingMana, so startingMana 3
        // with extraMana 2 gives 5. Without an upgrade path, startingMana is returned alone.
        TitanUpgradePathLevel pathLevel = GetLevel(titan, level);
        if(pathLevel != null)
            return titan.startingMana + pathLevel.extraMana;
        return titan.startingMana;
    }

    public static TitanUpgradePathLevel GetLevel(TitanTemplate titan, int level) {
        TitanUpgradePath upgradePath = titan.upgradePath;
        // Clamping maps -1 to level 0 and any level past the end to the last level.
        if (upgradePath != null)
            return upgradePath.levels[Mathf.Clamp(level, 0, upgradePath.levels.Length - 1)];
        return null;
    }

    /// <summary>
    /// Returns the value of the next level, or -1 if no next level exists.
    /// </summary>
    public static int GetNextLevel(TitanTemplate titan) {
        return GetNextLevel(Session.Instance.Profile.Titans, titan);
    }
    
    /// <summary>
    /// Returns the value of the next level, or -1 if no next level exists.
    /// </summary>
    public static int GetNextLevel(PlayerTitans titans, TitanTemplate titan) {
        int level = titans.GetTitanLevel(titan);
        int nextLevel = level + 1;
    
        // Example: with 6 path levels, a titan at level 4 gives 5 and one at level 5 gives -1, as
        // does a titan with no upgrade path.
        return titan.upgradePath != null && nextLevel < titan.upgradePath.levels.Length ? nextLevel : -1;
    }

    public static bool TryIncreaseStars(TitanTemplate titan) {
        if (titan.masteryPath == null) {
            return false;
        }

        UserProfile userProfile = Session.Instance.Profile;
        // Stored stars are shifted down by one here, so currentStars is an index into
        // masteryPath.stars. Reaching the last index means no further star exists.
        int currentStars = userProfile.Titans.GetTitanStars(titan.id) - 1;
        int numStarLevels = titan.masteryPath.stars.Length;
        if (currentStars >= numStarLevels-1) {
            // Already at end
            return false;
        }

        int newStars = currentStars + 1;
        TitanStarTemplate newMastery = titan.masteryPath.stars.ElementAtClamped(newStars);
        
        bool upgrade = false;
        if (newMastery != null) {
            int battlesWon = TitanUtils.GetOffenceWon(titan);
            
            // The next star needs both the titan level and the offensive win count that it lists.
            upgrade = userProfile.Titans.GetTitanLevel(titan) >= newMastery.titanLevel;
            upgrade &= battlesWon >= newMastery.battlesWon;
        }
        
        // Each success increments the stars and then calls this method again, so one call can
        // climb several stars. The return value reports whether the first step succeeded.
        if (upgrade) {
            userProfile.Titans.IncrementTitanStars(titan.id);
            Logger.Debug("Titan mastery increased to " + userProfile.Titans.GetTitanStars(titan.id));

        }

        if (upgrade) {
            // Try again, allows multiple upgrades to occur at once when relevant
            TryIncreaseStars(titan);
        }
        return upgrade;
    }
    
    public static void RefreshTitanJunctions(TileWorld tileWorld, TitanTemplate titan) {
        if (tileWorld != null) {
            // Junctions are matched by titan id, so every building holding this titan refreshes
            // its passive effects, not just the first one; a null world does nothing.
            tileWorld.Entities.ForEachBuilding(delegate(EntityBuilding building) {
                EntityTitanJunction tjunc = building.Entity.TitanJunction; 
                if (tjunc != null && tjunc.Titan != null && tjunc.Titan.id == titan.id) {
                    tjunc.UpdatePassiveEffects();
                }
                return true; //continue iterating
            });
        }
    }
    
    public static float GetProgressToNextStar(TitanTemplate titan) {
        if (titan.masteryPath == null) {
            return 0;
        }
    
        UserProfile userProfile = Session.Instance.Profile;
        int titanLevel = userProfile.Titans.GetTitanLevel(titan);
        if (titanLevel == 0) {
            return 0;
        }
    
        int currentStars = userProfile.Titans.GetTitanStars(titan.id) - 1;
        int numStarLevels = titan.masteryPath.stars.Length;
        if (currentStars >= numStarLevels-1) {
            // Already at end
            return 1.0f;
        }

        int newStars = currentStars + 1;
        TitanStarTemplate newMastery = titan.masteryPath.stars.ElementAtClamped(newStars);
        TitanStarTemplate currentMastery = titan.masteryPath.stars.ElementAtClamped(currentStars);

        // Averages the fraction met of each requirement that rises from the current star to the
        // next. Wins are measured from the current star's count, while level is measured against
        // the full target. Example: current star needs 10 wins, next needs 30 wins and level 10;
        // with 20 wins at level 8, progress is (10/20 + 8/10) / 2 = 0.65.
        float progress = 0;
        if (newMastery != null) {
            int battlesWon = TitanUtils.GetOffenceWon(titan);
            int numConditions = 0;

            if (newMastery.battlesWon > 0 && newMastery.battlesWon > currentMastery.battlesWon) {
                float numBattlesToWin = (newMastery.battlesWon - currentMastery.battlesWon);
                float battlesWonSinceTarget = (battlesWon - currentMastery.battlesWon);
                progress += battlesWonSinceTarget / numBattlesToWin;
                numConditions++;
            }

            if (newMastery.titanLevel > 0 && newMastery.titanLevel > currentMastery.titanLevel) {
                progress += userProfile.Titans.GetTitanLevel(titan) / (float)newMastery.titanLevel;
                numConditions++;
            }

            progress /= numConditions;
        }

        return progress;
    }
    
    public static int GetOffenceWon(TitanTemplate titan) {
        if (!Session.Exists) {
            return 0;
        }

        // Wins are kept as a session stat keyed "titan-offence-won-" plus the titan id. Without a
        // session, reads give 0 and AddOffenceWon does nothing.
        return Session.Instance.Stats.GetStat("titan-offence-won-" + titan.id);
    }

    public static void AddOffenceWon(TitanTemplate titan) {
        if (!Session.Exists) {
            return;
        }

        Session.Instance.Stats.AddStat("titan-offence-won-" + titan.id, 1);
    }

    public static EntityTitanJunction GetTitanDefence(TileWorld world, TitanTemplate titan) {
        EntityTitanJunction result = null;
        
        // Returning false from the callback stops the scan at the first targetable building whose
        // junction holds this titan; if none is found, null is returned.
        world.Entities.ForEachTargetableBuilding(delegate (EntityBuilding other) {
            EntityTitanJunction titanJunc = other.Entity.TitanJunction;
            if (titanJunc != null && titanJunc.Titan != null && titanJunc.Titan.id == titan.id) {
                result = titanJunc;
                return false;
            }
            return true;
        });
        
        return result;
    }
    
    /// <summary>
    /// Sums each reward's experience amount rather than counting items; a null list gives 0.
    /// </summary>
    public static int GetMaterialCount(List<MaterialReward> materials) {
        int count = 0;
        if (materials != null) {
            for (int i = 0; i < materials.Count; i++) {
                count += materials[i].GetExperienceAmount();
            }
        }
        return count;
    }
    public static Resource CalculateUpgradeCost(int materialCount, TitanTemplate titanTemplate) {
        int currentLevel = Session.Instance.Profile.Titans.GetTitanLevel(titanTemplate);
        TitanUpgradePathLevel curLevel = GetLevel(titanTemplate, currentLevel);
        if (curLevel != null && curLevel.costPerEnhanceMaterialXP != null) {
            int amount = 0;
            Resource baseCost = curLevel.costPerEnhanceMaterialXP;
            // Cost is base amount × material XP × multiplier, floored, in the base resource type.
            // Example: base 5, 30 XP and multiplier 1.5 give 225. Null is returned when the level
            // has no per-XP cost.
            float cost = baseCost.amount * materialCount * curLevel.costPerEnhanceMaterialXPMultiplier;
            amount = Mathf.FloorToInt(cost);
            Resource upgradeCost = ConfigUtils.CreateResource(baseCost.type, amount);

            return upgradeCost;
        }
        return null;
    }
    
    public static int GetMaxLevelNumber(TitanTemplate titan) {
        Rarity rarity = GetRarity(titan);
        // Uses the profile's current rarity, not the base rarity, and returns 0 when that rarity
        // or its level range is missing.
        if (titan != null && rarity != null && rarity.maxTitanLevelRange != null) {
            return rarity.maxTitanLevelRange.max;
        }
        return 0;
    }
    
    public static TitanTemplate GetRandomTitan(TitanElementType element) {
        List<TitanTemplate> titans = new List<TitanTemplate>();
        foreach (TitanTemplate titan in Config.Shared.titans) {
            // Candidates exclude titans tagged "hidden" and must match through
            // ConfigUtils.ElementsMatch. Random.Range with int bounds excludes the upper bound, so
            // the index stays within the list.
            if (!titan.tags.Contains("hidden") && ConfigUtils.ElementsMatch(titan.elementType, element)) {
                titans.Add(titan);
            }
        }

        if (titans.Count > 0) {
            int index = UnityEngine.Random.Range(0, titans.Count);
            return titans[index];
        } else {
            return null;
        }
    }

    public static bool IsTitanUpgradeableRightNow(UserProfile profile, TitanTemplate titan, List<MaterialReward> mats = null) {
        if (mats == null) {
            mats = profile.Inventory.GetAllMaterials();
        }
        if (mats != null && mats.Count > 0) {
            int titanLevel = profile.Titans.GetTitanLevel(titan);
            int titanLevelCap = profile.Titans.TitanLevelCap;
            Rarity rarity = GetRarity(titan);
            // The effective cap is the lower of the profile cap and the rarity's maximum level; a
            // titan at level 0 or at the cap never qualifies.
            if (rarity != null && rarity.maxTitanLevelRange != null) {
                titanLevelCap = Mathf.Min(titanLevelCap, rarity.maxTitanLevelRange.max);
            }
            if (titanLevel < titanLevelCap && titanLevel > 0) {
                int outstandingXP = Mathf.Max(profile.Titans.GetTitanXpCap(titan) - profile.Titans.GetTitanXp(titan), 0);
                int allMaterialsXP = 0;
                foreach (MaterialReward mat in mats) {
                    EnhanceMaterialTemplate template = mat.material;
                    if (template != null) {
                        allMaterialsXP += (int)template.experienceGiven;
                    }
                }
                // All materials' experience must exceed, not just meet, the XP still needed.
                // Example: XP cap 1000, current XP 900, materials 60 + 50 = 110 > 100 gives true.
                if (allMaterialsXP > outstandingXP) {
                    return true;
                }
            }
        }
        return false;
    }

    public static bool DoesElementMatch(TitanElementType elementA, TitanElementType elementB) {
        // The wildcard element on either side matches anything.
        return elementA == elementB || 
            elementA == TitanElementType.TitanElementWildcard ||
            elementB == TitanElementType.TitanElementWildcard;
    }

    public static string GetElementNameCaps(TitanElementType element) {
        // The translation key is the enum name with "Category" appended.
        return Lang.Tran(element + "Category");
    }
    
    public static string GetElementName(TitanElementType element) {
        return Lang.Tran(element.ToString());
    }

    public static BaseReward GetFinalReward(this TitanTrial trialTemplate) {
        // Takes the last threshold entry; Last throws on an empty array.
        TitanTrialReward final = trialTemplate.rewardThresholds.Last();
        if (final != null) {
            return final.reward;
        }
        return null;
    }

    public static int GetTrialScore(this TitanTrial trialTemplate, PlayerTitans playerTitans) {
        int totalScore = 0;

        // Each titan's value is capped at amount, so a surplus on one titan can't make up for
        // another. Example: amount 5 with values 7 and 2 scores 5 + 2 = 7 against a target of 10.
        foreach (TitanTemplate titan in trialTemplate.titans) {
            int totalValueForTitan = GetTrialValueForTitan(trialTemplate.trialType, playerTitans, titan);
            totalValueForTitan = Mathf.Min(totalValueForTitan, trialTemplate.amount);
            totalScore += totalValueForTitan;
        }

        return totalScore;
    }

    public static int GetTargetScore(this TitanTrial trialTemplate) {
        // The target is amount per titan times the number of titans, and GetProgress divides the
        // capped score by it.
        int targetScore = trialTemplate.amount * trialTemplate.titans.Length;
        return targetScore;
    }

    public static float GetProgress(this TitanTrial trialTemplate, PlayerTitans playerTitans) {
        int currentScore = trialTemplate.GetTrialScore(playerTitans);
        int targetScore = trialTemplate.GetTargetScore();

        float progress = (float)currentScore / (float)targetScore;
        return progress;
    }

    public static TitanTrialReward GetClaimableReward(this TitanTrial trialTemplate, UserProfile profile) {
        float claimedProgress = profile.Quests.GetTitantTrialClaimedThreshold(trialTemplate.id);
        float progress = trialTemplate.GetProgress(profile.Titans);

        // Returns the first threshold, in array order, above the claimed one that progress has
        // reached, or null. Example: thresholds 0.25, 0.5, 1 with 0.25 claimed and progress 0.6
        // gives the 0.5 entry.
        return Array.Find(trialTemplate.rewardThresholds, x => (claimedProgress < x.threshold) && (progress >= x.threshold));
    }

    public static int GetNextRewardIndex(this TitanTrial trialTemplate, UserProfile profile) {
        float claimedProgress = profile.Quests.GetTitantTrialClaimedThreshold(trialTemplate.id);
        // Index of the first threshold above the claimed one, or -1 once every threshold lies at
        // or below it.
        return Array.FindIndex(trialTemplate.rewardThresholds, x => (claimedProgress < x.threshold));
    }

    private static int GetTrialValueForTitan(TitanTrialType trialTemplateType, PlayerTitans playerTitans, TitanTemplate titanTemplate) {
        // Maps the trial type to offensive wins, stars or level; any other type scores 0.
        switch (trialTemplateType) {
            case TitanTrialType.TTTWin:
                return TitanUtils.GetOffenceWon(titanTemplate);
            case TitanTrialType.TTTMastery:
                return playerTitans.GetTitanStars(titanTemplate);
            case TitanTrialType.TTTLevel:
                return playerTitans.GetTitanLevel(titanTemplate);
        }
        return 0;
    }

    public static string GetRarityNameColoured(this Rarity rarity) {
        string resultText = Lang.Tran(rarity.name);
        if (!string.IsNullOrEmpty(rarity.colour)) {
            // Wraps the translated name in NGUI colour markup, [colour]text[-], only when a colour
            // is set.
            resultText = "[" + rarity.colour + "]" + resultText + "[-]";
        }
        return resultText;
    }

    public static Rarity GetBaseRarity(TitanTemplate titan) {
        return titan.baseRarity;
    }

    public static Rarity GetRarity(TitanTemplate titan) {
        // The current rarity comes from the session profile, unlike GetBaseRarity, which reads the
        // template's baseRarity.
        return Session.Instance.Profile.Titans.GetTitanRarity(titan);
    }

    public static Rarity GetNextRarity(TitanTemplate titan) {
        return Session.Instance.Profile.Titans.GetNextTitanRarity(titan);
    }

    public static string GetTitanListString(TitanTemplate[] titanList) {
        int count = titanList.Length;
        string[] titanNames = new string[count];
        for (int i = 0; i < count; i++) {
            // Names are translated first and then joined by ConfigUtils.CreateListString with
            // useAnd false.
            titanNames[i] = Lang.Tran(titanList[i].name);
        }
        bool useAnd = false;
        return ConfigUtils.CreateListString(titanNames, useAnd);
    }
    
    /// <summary>
    /// Retrieve a dictionary containing the key value pairs for the titan strings
    /// </summary>
    public static Dictionary<string, string> GetEvoReplacements(this EvolutionMaterialTemplate evoMat) {

        Dictionary<string, string> replacements = new Dictionary<string, string>();
        if(evoMat.minRarity != null)
            replacements.Add("minRarity", evoMat.minRarity.GetRarityNameColoured());
        if(evoMat.maxRarity != null)
            replacements.Add("maxRarity", evoMat.maxRarity.GetRarityNameColoured());
        
        EvolutionTitanFilter titanFilter = evoMat.titansFilter;
        // Only the two filter subtypes checked here add a key: a titan list fills "titans" and an
        // element filter fills "titanElement", while other filters add nothing.
        if (titanFilter != null) {
            if (titanFilter is EvolutionTitansFilter) {
                replacements.Add("titans", TitanUtils.GetTitanListString((titanFilter as EvolutionTitansFilter).titans));
            } else if (titanFilter is EvolutionElementTypeFilter) {
                replacements.Add("titanElement", TitanUtils.GetElementName((titanFilter as EvolutionElementTypeFilter).titanElement));
            }
        }
        
        return replacements;
    }
}
