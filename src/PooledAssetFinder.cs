/*
 * Walks a graph of entity, ability, effect and feedback templates and records, for each asset that
 * needs pooling, the largest pool size any reference to it asks for. The overloads recurse into
 * one another, all sharing one visited set, so a template reached by several paths or through a
 * cycle is scanned only once. The public two-argument entry points start a fresh visited set,
 * while the public three-argument overloads let a caller share one set across several roots.
 * Results accumulate in the caller's dictionary and are never cleared, so repeated calls merge
 * their findings.
 */
using com.torvinex.wolf.config;
using System.Collections.Generic;

/// <summary>
/// Maps each pooled asset to the pool size it needs, which is the largest size requested for it so
/// far.
/// </summary>
public class PoolSizeByAsset : Dictionary<UnityAsset, int> { }

public static class PooledAssetFinder {
    /// <summary>
    /// A fresh visited set per call means templates already scanned by an earlier call are scanned
    /// again, which is harmless because sizes only grow.
    /// </summary>
    public static void FindNestedPooledAssets(
        IEnumerable<EntityTemplate> entities,
        PoolSizeByAsset poolsByAsset) {
        FindNestedPooledAssets(entities, poolsByAsset, new HashSet<object>());
    }

    public static void FindNestedPooledAssets(
        AbilityTemplate abilityTemplate,
        PoolSizeByAsset poolsByAsset) {
        FindNestedPooledAssets(abilityTemplate, poolsByAsset, new HashSet<object>());
    }

    private static void FindNestedPooledAssets(
                EntityTemplate entityTemplate,
        PoolSizeByAsset poolsByAsset,
        HashSet<object> processedObjects) {
        // Marking the template before recursing lets a chain that leads back to it stop here
        // instead of recursing without end; a null template also stops here.
        if (CheckIfContainedOrAdd(processedObjects, entityTemplate)) { return; }

        //spawning
        FindNestedPooledAssets(entityTemplate.abilities, poolsByAsset, processedObjects);
        FindNestedPooledAssets(entityTemplate.abilitiesOnDestroy, poolsByAsset, processedObjects);
        FindNestedPooledAssets(entityTemplate.passiveEffects, poolsByAsset, processedObjects);

        //building fx
        BuildingTemplate building = entityTemplate as BuildingTemplate;
        if (building != null && building.fxGroup != null) {
            UpdatePools(poolsByAsset, building.fxGroup.onDamage, building.fxGroup.onDamagePool);
        }
    }

    /// <summary>
    /// Public so that a caller holding its own visited set can scan abilities alongside other roots
    /// without rescanning shared children.
    /// </summary>
    public static void FindNestedPooledAssets(
        AbilityTemplate abilityTemplate,
        PoolSizeByAsset poolsByAsset,
        HashSet<object> processedObjects) {
        if (CheckIfContainedOrAdd(processedObjects, abilityTemplate)) { return; }

        UpdatePools(poolsByAsset, abilityTemplate.castOverlay, abilityTemplate.castOverlayPool);

        FindNestedPooledAssets(abilityTemplate.feedbackGroup, poolsByAsset, processedObjects);
        FindNestedPooledAssets(abilityTemplate.spawnTroops, poolsByAsset, processedObjects);
        FindNestedPooledAssets(abilityTemplate.spawnProjectiles, poolsByAsset, processedObjects);
        // Child abilities can point back to an ancestor, and the visited set ends that loop at the
        // ancestor's check.
        FindNestedPooledAssets(abilityTemplate.childAbilities, poolsByAsset, processedObjects);
        FindNestedPooledAssets(abilityTemplate.effects, poolsByAsset, processedObjects);
    }

    private static void FindNestedPooledAssets(
        EffectTemplate effectTemplate,
        PoolSizeByAsset poolsByAsset,
        HashSet<object> processedObjects) {
        if (CheckIfContainedOrAdd(processedObjects, effectTemplate)) { return; }

        UpdatePools(poolsByAsset, effectTemplate.overlay, effectTemplate.overlayPool);

        // Each sub-effect is optional; a null block means the effect lacks that behaviour, and
        // single ability fields inside a block may themselves be null, which the per-template
        // check absorbs.
        if (effectTemplate.abilityOnDestroyEffect != null) {
            FindNestedPooledAssets(
                effectTemplate.abilityOnDestroyEffect.abilities, poolsByAsset, processedObjects);
        }

        if (effectTemplate.abilityOnHealthEffect != null) {
            FindNestedPooledAssets(effectTemplate.abilityOnHealthEffect.abilities, poolsByAsset, processedObjects);
            FindNestedPooledAssets(effectTemplate.abilityOnHealthEffect.abilityFromParent, poolsByAsset, processedObjects);
            FindNestedPooledAssets(effectTemplate.abilityOnHealthEffect.abilityToParent, poolsByAsset, processedObjects);
        }

        if (effectTemplate.areaEffect != null) {
            FindNestedPooledAssets(effectTemplate.areaEffect.effect, poolsByAsset, processedObjects);
        }

        if (effectTemplate.bombRunnerEffect != null) {
            FindNestedPooledAssets(effectTemplate.bombRunnerEffect.activeEffects, poolsByAsset, processedObjects);
        }

        if (effectTemplate.disruptEffect != null) {
            FindNestedPooledAssets(effectTemplate.disruptEffect.abilitiesOnFinish, poolsByAsset, processedObjects);
        }

        if (effectTemplate.elementalEffect != null) {
            FindNestedPooledAssets(effectTemplate.elementalEffect.fullManaDeathAbility, poolsByAsset, processedObjects);
            FindNestedPooledAssets(effectTemplate.elementalEffect.fullManaEffect, poolsByAsset, processedObjects);
            FindNestedPooledAssets(effectTemplate.elementalEffect.normalManaDeathAbility, poolsByAsset, processedObjects);
        }
    }

    public static void FindNestedPooledAssets(
        FeedbackGroup group,
        PoolSizeByAsset poolsByAsset,
        HashSet<object> processedObjects) {
        // Deduplicating the group means a feedback group shared by many abilities has its VFX
        // counted once, though counting twice would give the same maximum.
        if (CheckIfContainedOrAdd(processedObjects, group)) { return; }

        foreach (var feedback in group.feedbacks) {
            UpdatePools(poolsByAsset, feedback.vfx, feedback.vfxPool);
        }
    }

    /// <summary>
    /// The collection overloads only fan out; each element does its own null and visited check.
    /// </summary>
    private static void FindNestedPooledAssets(
        AbilityTemplate[] abilities,
        PoolSizeByAsset poolsByAsset,
        HashSet<object> processedObjects) {
        foreach (var abilityTemplate in abilities) {
            FindNestedPooledAssets(abilityTemplate, poolsByAsset, processedObjects);
        }
    }

    private static void FindNestedPooledAssets(
        EffectTemplate[] effects,
        PoolSizeByAsset poolsByAsset,
        HashSet<object> processedObjects) {
        foreach (var effect in effects) {
            FindNestedPooledAssets(effect, poolsByAsset, processedObjects);
        }
    }

    /// <summary>
    /// Each troop goes through the single-template path, so troops get the same spawning and FX
    /// scan as other entities.
    /// </summary>
    private static void FindNestedPooledAssets(
        List<TroopTemplate> entities,
        PoolSizeByAsset poolsByAsset,
        HashSet<object> processedObjects) {
        foreach (var troopTemplate in entities) {
            FindNestedPooledAssets(troopTemplate, poolsByAsset, processedObjects);
        }
    }

    private static void FindNestedPooledAssets(
        List<ProjectileTemplate> entities,
        PoolSizeByAsset poolsByAsset,
        HashSet<object> processedObjects) {
        foreach (var template in entities) {
            FindNestedPooledAssets(template, poolsByAsset, processedObjects);
        }
    }

    public static void FindNestedPooledAssets(
        IEnumerable<EntityTemplate> entities,
        PoolSizeByAsset poolsByAsset,
        HashSet<object> processedObjects) {
        foreach (var template in entities) {
            FindNestedPooledAssets(template, poolsByAsset, processedObjects);
        }
    }

    private static void UpdatePools(PoolSizeByAsset poolsByAsset, UnityAsset asset, AssetPoolConfig pool) {
        // A missing asset or a missing pool config gives nothing to pool.
        if (asset == null || pool == null) { return; }

        int poolSize = pool.GetPoolSize();
        // A size of zero never creates an entry, so assets that need no pool are absent from the
        // result.
        if (poolSize == 0) { return; } //no pooling needed

        int existingSize = 0;
        // Keeps the maximum: an asset seen with size 3, then 5, then 2 ends at 5.
        if (!poolsByAsset.TryGetValue(asset, out existingSize)) { //new pool
            poolsByAsset.Add(asset, poolSize);
        }
        else if (poolSize > existingSize) { //update size
            poolsByAsset[asset] = poolSize;
        }
        //do nothing if exists and not larger
    }

    /// <summary>
    /// Returns true when the caller should skip, for null or an object already seen; otherwise
    /// records the object and returns false, so the work is done only on the first visit.
    /// </summary>
    private static bool CheckIfContainedOrAdd(HashSet<object> hashset, object obj) {
        if (obj == null || hashset.Contains(obj)) {
            return true;
        }

        hashset.Add(obj);
        return false;
    }
}
