/*
 * Scales spells by a titan's rarity and level and fills translated detail texts with the scaled
 * values. GetDetailTextForSpell picks curve multipliers or the level's fixed modifier. DetailText
 * then builds the [damageN] and [durationN] entries from the display arrays. Defensive abilities
 * stay unscaled, but their durations may come from effects.
 */
using System.Collections.Generic;
using System.Globalization;
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>Spell strength curves and the detail texts of spells and defensive abilities.</summary>
public static class SpellUtils
{
    public static float GetDamageMultiplier(SpellCurve curve, Rarity rarity, int level)
    {
        // A missing curve, or one with no rarity entries, yields null, so the multiplier falls
        // back to 1.
        var c = GetCurve(curve, rarity);
        return c != null ? Evaluate(c.damageMultiplierMin, c.damageMultiplierMax, c.damageMultplierCurve, rarity, level) : 1f;
    }

    public static float GetEffectTimeMultiplier(SpellCurve curve, Rarity rarity, int level)
    {
        var c = GetCurve(curve, rarity);
        return c != null ? Evaluate(c.effectTimeMultiplierMin, c.effectTimeMultiplierMax, c.effectTimeMultiplierCurve, rarity, level) : 1f;
    }

    /// <summary>The spell's detail text with [damageN] and [durationN] filled in for its level.</summary>
    public static string GetDetailTextForSpell(Spell spell)
    {
        float damageMul = 1f, timeMul = 1f;
        var template = spell.Template;
        // Curves are used only when the spellCurves feature resolves true and the template has
        // one; otherwise the level's modifier applies, and both stay 1 without it.
        if (Config.Shared.feature.spellCurves.Resolve(false) && template.spellCurve != null)
        {
            damageMul = GetDamageMultiplier(template.spellCurve, spell.TitanRarity, spell.Level);
            timeMul = GetEffectTimeMultiplier(template.spellCurve, spell.TitanRarity, spell.Level);
        }
        else
        {
            var level = Spell.GetSpellLevel(template, spell.Level);
            if (level != null && level.modifier != null)
            {
                damageMul = level.modifier.damageMultiplier;
                timeMul = level.modifier.effectTimeMultiplier;
            }
        }
        return DetailText(template.detailText, template.displayDamages, template.displayDurations, null, damageMul, timeMul);
    }

    /// <summary>The ability's detail text; durations come from the given effects where they have one.</summary>
    public static string GetDetailTextForDefensiveAbility(DefensiveAbilityTemplate ability, EffectTemplate[] effects)
    {
        return DetailText(ability.detailText, ability.displayDamages, ability.displayDurations, effects, 1f, 1f);
    }

    static string DetailText(string textId, DamageInfo[] damages, float[] durations, EffectTemplate[] effects, float damageMul, float timeMul)
    {
        var values = new Dictionary<string, string>();
        for (int i = 0; damages != null && i < damages.Length; i++)
        {
            var d = damages[i];
            string suffix = d.percentage ? "%" : string.Empty;
            // Both ends are scaled and suffixed before comparing, e.g. min 10, max 20, multiplier
            // 1.5 gives "15-30"; equal ends give one value.
            string min = Format(d.min * damageMul) + suffix, max = Format(d.max * damageMul) + suffix;
            values["damage" + i] = min == max ? max : min + "-" + max;
        }
        // Durations run to the longer array, so an effect with no display duration starts at 0
        // seconds.
        int count = Mathf.Max(durations != null ? durations.Length : 0, effects != null ? effects.Length : 0);
        for (int i = 0; i < count; i++)
        {
            float seconds = durations != null && i < durations.Length ? durations[i] : 0f;
            // An effect's positive maximum time replaces the display duration; timeMul is applied
            // after this.
            if (effects != null && i < effects.Length && effects[i] != null && effects[i].effectTime != null && effects[i].effectTime.max > 0f)
            {
                seconds = effects[i].effectTime.max;
            }
            values["duration" + i] = Format(seconds * timeMul);
        }
        return Lang.Tran(textId, values);
    }

    static SpellCurveForRarity GetCurve(SpellCurve curve, Rarity rarity)
    {
        if (curve == null || curve.curvesByRarity == null || curve.curvesByRarity.Length == 0)
        {
            return null;
        }
        // A null rarity takes the first entry; other indexes are clamped into the array.
        int index = rarity != null ? Mathf.Clamp(rarity.spellCurveIndex, 0, curve.curvesByRarity.Length - 1) : 0;
        return curve.curvesByRarity[index];
    }

    /// <summary>min at level 1, max at the rarity's top level, shaped by t^curve in between.</summary>
    static float Evaluate(float min, float max, float shape, Rarity rarity, int level)
    {
        int top = rarity != null && rarity.maxTitanLevelRange != null ? rarity.maxTitanLevelRange.max : 1;
        // A top level of 1 or less gives the max. Example: min 1, max 2, top 10, level 4, shape 2:
        // t = 3/9, t^2 ≈ 0.111, result ≈ 1.111; shape 0 or below is linear.
        float t = top > 1 ? Mathf.Clamp01((level - 1f) / (top - 1f)) : 1f;
        return min + (max - min) * Mathf.Pow(t, shape > 0f ? shape : 1f);
    }

    static string Format(float value)
    {
        // Values that are whole at one decimal print without a point: 3.02 prints "3", while 2.5
        // prints "2.5".
        return Mathf.Round(value * 10f) / 10f == Mathf.Round(value) ? Mathf.RoundToInt(value).ToString(CultureInfo.InvariantCulture) : value.ToString("0.#", CultureInfo.InvariantCulture);
    }
}
