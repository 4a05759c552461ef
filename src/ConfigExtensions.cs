using System.Collections.Generic;
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>Extension forms of the config-record helpers the game calls on the records themselves.</summary>
public static class ConfigExtensions
{
    public static BuildingType GetBuildingType(this BuildingTemplate template)
    {
        return EntityConfigUtils.GetBuildingType(template);
    }

    public static List<Spell> GetSpells(this TitanTemplate titan, int level, Rarity rarity)
    {
        return TitanUtils.GetSpells(titan, level, rarity);
    }

    /// <summary>
    /// What buying the bundle gives: its absolute amount, or else percentageFill of the player's storage cap
    /// (a fraction, or a percentage when above 1).
    /// </summary>
    public static Resource GetPurchaseResource(this ResourceBundle bundle)
    {
        int amount = bundle.absoluteAmount;
        if (amount <= 0)
        {
            int cap = Session.Instance.Profile.Resources.GetCap(bundle.type);
            float fill = bundle.percentageFill > 1f ? bundle.percentageFill / 100f : bundle.percentageFill;
            amount = cap > 0 ? Mathf.CeilToInt(cap * fill) : 0;
        }
        return ConfigUtils.CreateResource(bundle.type, amount);
    }

    /// <summary>The amount with its resource name, as shown on buttons.</summary>
    public static string GetString(this Resource resource)
    {
        return resource != null ? WolfLang.String(resource.type, resource.amount) : string.Empty;
    }
}
