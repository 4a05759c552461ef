/*
 * Pairs a spell template with a rarity and a level. GetAbilities picks the abilities for that
 * level and, given a CastData without a modifier, attaches one. Cast either fires every ability
 * through the producer's abilities or picks one by weighted chance, using the world's random
 * source. FindEligibleTargets merges each ability's targets.
 */
using UnityEngine;
using System.Collections.Generic;
using com.torvinex.wolf.config;

#region Spell

public class Spell
{
    #region Properties

    public com.torvinex.wolf.config.SpellTemplate Template;

    public com.torvinex.wolf.config.Rarity TitanRarity;

    public int Level;

    #endregion

    #region Constructors

    public Spell (com.torvinex.wolf.config.SpellTemplate template, com.torvinex.wolf.config.Rarity rarity, int level)
    {
        Template = template;
        TitanRarity = rarity;
        Level = level;
    }

    #endregion

    #region Casting

    public void Cast (CastData castData)
    {
        AbilityTemplate[] abilities = GetAbilities(castData);

        if (Template.pickOneRandomAbility)
        {
            // Get the length of abilities
            int length = abilities.Length;
            // With an empty ability list, nothing is cast.
            if (length > 0)
            {
                // Calculate the sum of the chances
                float sum = 0;
                for (int i = 0; i < abilities.Length; i++)
                {
                    // Negative chances count as zero in the total, matching the skip in the loop
                    // below.
                    sum += Mathf.Max(abilities[i].chance, 0);
                }

                // Get a random normalized value
                float random = castData.World.Random.GetFloat() * sum;
                int chosenIndex = 0;

                // For each ability:
                for (int i = 0; i < length; i++)
                {
                    // Check the chance of the current ability
                    float chance = abilities[i].chance;
                    if (chance <= 0)
                    {
                        continue;
                    }

                    // The index is set before the test, so a roll left above every chance by float
                    // rounding falls to the last positive ability. If all chances are
                    // non-positive, index 0 is cast.
                    chosenIndex = i;

                    // If the random is lower or equal to the chance:
                    if (random <= chance)
                    {
                        // Break the loop
                        break;
                    }
                    // Else:
                    else
                    {
                        // Subtract the chance from random and start the loop over
                        random -= chance;
                    }
                }

                // Cast the chosen ability
                castData.Producer.Abilities.CastCustomAbility(abilities[chosenIndex], castData, true);
            }
        }
        else
        {
            foreach (AbilityTemplate ability in abilities)
            {
                castData.Producer.Abilities.CastCustomAbility(ability, castData, true);
            }
        }
    }

    public List<TileEntity> FindEligibleTargets (CastData castData)
    {
        List<TileEntity> result = new List<TileEntity>();
        AbilityTemplate[] abilities = GetAbilities(castData);

        foreach (AbilityTemplate ability in abilities)
        {
            List<TileEntity> abilityTargets = castData.World.AbilitiesCaster.FindEligibleTargets(ability, castData);

            foreach (TileEntity target in abilityTargets)
            {
                // The list check keeps each target once, in the order it is first found.
                if (!result.Contains(target))
                {
                    result.Add(target);
                }
            }
        }

        return result;
    }

    #endregion

    #region Utils

    public AbilityTemplate[] GetAbilities (CastData castData = null)
    {
        AbilityTemplate[] abilities = Template.abilities;
        SpellLevel level = GetSpellLevel(Template, Level);

        if (level != null)
        {
            // A modifier already on the cast is kept, and a GetAbilities call without a CastData
            // attaches none.
            if (castData != null && castData.Modifier == null)
            {
                if (Config.Shared.feature.spellCurves.Resolve(false))
                {
                    // If the level has no modifier and the template has no curve, this new object
                    // is dropped and the cast keeps no modifier.
                    CastModifier modifier = new CastModifier(Config.GameHandle.Root);

                    if (level.modifier != null)
                    {
                        modifier.tag = level.modifier.tag;
                        modifier.overrideSpawnTroops_id = level.modifier.overrideSpawnTroops_id;
                        modifier.troopSpawnPassiveEffects_id = level.modifier.troopSpawnPassiveEffects_id;
                        modifier.damageMultiplier = level.modifier.damageMultiplier;
                        modifier.effectTimeMultiplier = level.modifier.effectTimeMultiplier;

                        castData.Modifier = modifier;
                    }

                    // The curve's multipliers replace the ones copied from the level, while the
                    // tag and troop fields from the level stay.
                    if (Template.spellCurve != null)
                    {
                        SpellCurve curve = Template.spellCurve;

                        modifier.damageMultiplier = SpellUtils.GetDamageMultiplier(curve, TitanRarity, Level);
                        modifier.effectTimeMultiplier = SpellUtils.GetEffectTimeMultiplier(curve, TitanRarity, Level);

                        castData.Modifier = modifier;
                    }
                }
                else
                {
                    if (level.modifier != null)
                    {
                        // The level's own modifier object is used, not a fresh copy as on the
                        // feature path above.
                        castData.Modifier = level.modifier;
                    }                    
                }
            }

            // The level's abilities replace the template's only when the level lists at least one.
            if (level.abilities != null && level.abilities.Length > 0)
            {
                abilities = level.abilities;
            }
        }
            
        return abilities;
    }

    public static com.torvinex.wolf.config.SpellLevel GetSpellLevel (com.torvinex.wolf.config.SpellTemplate template, int level)
    {
        // Levels past the end use the last entry; with 3 levels, level 7 reads index 2. An empty
        // level list or a negative level returns null.
        level = Mathf.Min(level, template.levels.Length - 1);

        if (level >= 0)
        {
            return template.levels[level];
        }

        return null;
    }

    #endregion
}

#endregion
