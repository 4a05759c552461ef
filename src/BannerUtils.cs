/*
 * Counts how many troops of a template fit on a banner by dividing the banner's slots, plus any
 * bonus slots, by the slots each troop needs.
 */
using com.torvinex.wolf.config;
using UnityEngine;

public static class BannerUtils
{
    public static int GetTroopCountForBanner(BannerTemplate bannerTemplate, TroopTemplate troopTemplate, int bonusSlots = 0)
    {
        if (troopTemplate == null)
        {
            return 0;
        }

        // A missing banner or one with no slots yields zero even when bonusSlots is positive, so
        // the minimum of one below never applies to it.
        if (bannerTemplate == null || bannerTemplate.numTroopSlots <= 0)
        {
            return 0;
        }
        
        var total = GetTroopCountForSlots(troopTemplate, bannerTemplate.numTroopSlots + bonusSlots);

        return total;
    }

    public static int GetTroopCountForSlots(TroopTemplate troopTemplate, int slots)
    {
        // Integer division rounds down, with a floor of one: 5 slots at 2 per troop give 2, and 1
        // slot at 3 per troop gives 1.
        return Mathf.Max(1, slots / troopTemplate.bannerSlotsRequired);
    }

    public static BannerTemplate GetSingleTroopBanner()
    {
        var single = new BannerTemplate(Config.GameHandle.Root) {
            numTroopSlots = 1
        };
        return single;
    }
}
