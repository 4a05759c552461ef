/*
 * Holds the effects on one entity in a list kept sorted by priority, highest first, and ticks them
 * each step. On SetParent, the template's passive effects are sent through the world's
 * EffectsCaster, aimed at the entity itself. Attack modification and resistance queries pass
 * through the list in that order, with each effect working on the previous result. TryRefresh
 * decides whether a stacking effect is already at its limit and, if so, extends the stack with the
 * least time left.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class EntityEffects : EntityComponent
{
    public readonly List<EntityEffect> List = new List<EntityEffect>();
    /// <summary>
    /// Counts every add and never decreases. The value given to each effect breaks priority ties in
    /// insertion order, because List.Sort is not stable.
    /// </summary>
    int totalAdds = 0;

    public event Action<EntityEffects, EntityEffect> EffectAdded;
    public event Action<EntityEffects, EntityEffect> EffectRemoved;

    public override void SetParent(TileEntity parent)
    {
        base.SetParent(parent);

        if (Template.passiveEffects.Length > 0)
        {
            // Passive effects are only spawned while world determinism is not paused.
            if (World.Determinism.Paused == false)
            {
                var castData = new CastData(entity, entity, entity.CenterPosition);
                foreach (var effectTemplate in Template.passiveEffects)
                {
                    EffectsCaster.Add(castData, effectTemplate);
                }
            }
            else
            {
                Logger.LogCh("tileworld", "Not spawning passive effects as world determinism is off.");
            }
        }
    }

    public override void Tick(float deltaTime)
    {
        int count = List.Count;

        //Go in reverse order so that effects that remove themselves don't get skipped in the iteration.
        for (int i = count - 1; i >= 0; --i)
        {
            // Guards against ticks that remove more than one effect, which can leave i past the
            // end of the list.
            if (i < List.Count)
            {
                List[i].Tick(deltaTime);
            }
        }
    }

    public bool AddEffect(EntityEffect effect)
    {
        // Nothing is added for a null effect or to a removed entity, and false tells the caller
        // so.
        if (effect == null || entity.IsRemoved)
        {
            return false;
        }

        effect.SortSubIndex = totalAdds;
        ++totalAdds;

        List.Add(effect);

        List.Sort(
            (EntityEffect a, EntityEffect b) =>
            {
                // Higher priority sorts first and equal priorities keep add order, so adds of P5,
                // P5 and P9 end as P9 followed by the two P5 effects in the order added.
                if (a.Priority == b.Priority)
                {
                    return a.SortSubIndex - b.SortSubIndex;
                }
                else
                {
                    return b.Priority - a.Priority;
                }
            }
        );

        // The effect is parented only after it is in the list and sorted.
        effect.SetParent(entity);

        TileLogger.Log(this, ()=> "Gains effect " + effect + " -> " +
               (effect.EffectTemplate != null ? effect.EffectTemplate.id.ToString() : string.Empty) +
               (effect.CastData != null ? " given by " + effect.CastData.Producer : string.Empty));

        if (EffectAdded != null)
        {
            EffectAdded(this, effect);
        }

        return true;
    }

    public void RemoveEffect(EntityEffect effect)
    {
        // An effect that is not in the list is ignored, so a second removal does nothing.
        if (List.Contains(effect))
        {
            List.Remove(effect);
            effect.OnRemoved();

            TileLogger.Log(this, ()=> "Lost effect " + effect + " -> " + (effect.EffectTemplate != null ? effect.EffectTemplate.id.ToString() : string.Empty));

            if (EffectRemoved != null)
            {
                EffectRemoved(this, effect);
            }
        }
    }

    public bool TryRefresh(EffectTemplate effTemplate)
    {
        if(Config.WorldConfig.useNeverwhereEffectStacking == false)
        {
            return TryRefreshLegacyCodePath(effTemplate);
        }

        // Without a stack key, this path never reports a full stack.
        if (string.IsNullOrEmpty(effTemplate.stackKey))
        {
            return false;
        }

        string stackKey = effTemplate.stackKey;
        int stackCount = 0;
        EntityEffect bestChoice = null;
        var effs = World.EffectsCaster;
        effs.TempStackGroupScan.Clear();
        // Counts the distinct StackGroups that share the key and picks the effect with the least
        // positive time left. Effects at zero or below are counted but never picked.
        List.ForEach((eff) =>
            {
                if (eff.StackKey == stackKey
                        && !effs.TempStackGroupScan.Contains(eff.StackGroup))
                {
                    effs.TempStackGroupScan.Add(eff.StackGroup);
                    ++stackCount;

                    if(eff.timeLeft > 0f)
                    {
                        if(bestChoice == null
                            || eff.timeLeft < bestChoice.timeLeft)
                        {
                            bestChoice = eff;
                        }
                    }
                }
            }
        );

        // Example: with stacks 2, group G1 (two effects at 3s) and group G2 (one effect at 1s)
        // give stackCount 2, so the stack is full and G2 is chosen. A roll of 4 then sets every G2
        // effect to max(4, its time left).
        if (stackCount >= effTemplate.stacks)
        {
            if(bestChoice != null)
            {

                bool didRefresh = false;
                if (ConfigUtils.HasRange(effTemplate.effectTime))
                {
                    float effTime = World.Random.GetValue(effTemplate.effectTime);

                    //Refresh time left on all same effects
                    List.ForEach((eff)=>
                            {
                                if(eff.StackGroup == bestChoice.StackGroup)
                                {
                                    eff.SetTimeLeft(Mathf.Max(effTime, eff.timeLeft));
                                }
                            }
                           );
                    
                    didRefresh = true;
                }

                if (didRefresh)
                {
                    TileLogger.Log(this, ()=> string.Format("Refreshed effect stack for {0} (stacks={1}) due to {2}", effTemplate.stackKey, stackCount, effTemplate.id));
                }
                else
                {
                    TileLogger.Log(this, ()=> string.Format("Fully stacked for {0} ({1}) stacks = {2}", effTemplate.id, effTemplate.stackKey, stackCount));
                }                
            }
             
            // True means the stack is full, even when nothing was picked or refreshed; false means
            // there is room for another stack.
            return true;
        }

        return false;
    }

    public bool TryRefreshLegacyCodePath(EffectTemplate effTemplate)
    {
        string stackKey = effTemplate.stackKey;
        int stackCount = 0;
        EntityEffect bestChoice = null;
        var effs = World.EffectsCaster;
        effs.TempStackGroupScan.Clear();

        //Find the effect with the smallest time remaining.
        //Check how many of the same stacking effect we have.
        List.ForEach((eff) =>
            {
                // This path counts per effect, not per group, so the same G1, G1, G2 list counts
                // 3, and only the single chosen effect is refreshed.
                if (eff.StackKey == stackKey)
                {
                    ++stackCount;

                    if(eff.timeLeft > 0f)
                    {
                        if(bestChoice == null
                            || eff.timeLeft < bestChoice.timeLeft)
                        {
                            bestChoice = eff;
                        }
                    }
                }
            }
        );

        // Unlike TryRefresh's main path, a full stack with nothing to refresh returns false here.
        if (stackCount >= effTemplate.stacks && bestChoice != null)
        {
            bool didRefresh = false;
            if (ConfigUtils.HasRange(effTemplate.effectTime))
            {
                float effTime = World.Random.GetValue(effTemplate.effectTime);
                // Taking the max keeps a refresh from shortening the time left.
                bestChoice.SetTimeLeft(Mathf.Max(effTime, bestChoice.timeLeft));
                didRefresh = true;
            }

            if (didRefresh)
            {
                TileLogger.Log(this, ()=> string.Format("Refreshed effect stack for {0} (stacks={1}) due to {2}", effTemplate.stackKey, stackCount, effTemplate.id));
            }
            else
            {
                TileLogger.Log(this, ()=> string.Format("Fully stacked for {0} ({1}) stacks = {2}", effTemplate.id, effTemplate.stackKey, stackCount));
            }

            return true;
        }

        return false;
    }

    public void ModifyProduceAttack(AttackData attackData)
    {
        // Each effect edits attackData in priority order. The count is read once, so effects added
        // during the pass are not visited.
        for (int i = 0, cnt = List.Count; i < cnt; ++i)
        {
            List[i].ProduceAttack(attackData);
        }
    }

    public void ModifyReceiveAttack(AttackData attackData)
    {
        for (int i = 0, cnt = List.Count; i < cnt; ++i)
        {
            List[i].ReceiveAttack(attackData);
        }
    }

    public float GetResistance(string resistType)
    {
        if (string.IsNullOrEmpty(resistType))
        {
            return 0f;
        }

        float resistance = 0f;

        for (int i = 0, count = List.Count; i < count; ++i)
        {
            // Each effect receives the running value and returns the new one, so the effects
            // decide how resistances combine; nonzero results are logged as a percentage.
            resistance = List[i].GetResistance(resistType, resistance);
        }

        TileLogger.Log(this, ()=> resistance != 0f ?
                    string.Format("GetResistance to {0} = {1}", resistType, (resistance*100f).ToString("0.00"))
                    : null
                    );

        return resistance;
    }

    public float GetEffectResistance(string effectStackkey)
    {
        if (string.IsNullOrEmpty(effectStackkey))
        {
            return 0f;
        }

        float resistance = 0f;

        for (int i = 0, count = List.Count; i < count; ++i)
        {
            resistance = List[i].GetEffectResistance(effectStackkey, resistance);
        }

        return resistance;
    }

    public override void OnRemoved()
    {
        // Walks the count taken at the start, so effects added meanwhile are not visited.
        for (int i = List.Count, idx = 0; idx < i; ++idx)
        {
            //List can change if effects trigger in OnRemoved.
            if(idx < List.Count)
            {
                List[idx].OnRemoved();
            }
        }
    }
}
