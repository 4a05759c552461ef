/*
 * Castle upgrade-complete dialog. After the base headline and sprites, it lists the buildings
 * unlocked between the previous and the current castle level as CastleUnlockCell rows.
 */
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

public class UpgradedCastleDialog : UpgradedBuildingDialog
{
    [SerializeField]
    private CastleUnlockCell cellPrefab;

    [SerializeField]
    private SAPooledUITable table;

    protected override void StartPopulation()
    {
        base.StartPopulation();

        int castleLevel = Session.Instance.Profile.CastleLevel;
        // The level comes from the profile rather than from this dialog's template. For example,
        // castle level 5 lists the unlocks from 4 to 5.
        List<BuildingCastleUnlock> unlocks = TileWorldUtils.FindBuildingsUnlocked(castleLevel - 1, castleLevel);
        
        if (table)
        {
            table.KeepInvisible = true;
            table.Populate(cellPrefab, unlocks, PopulateCell);
        }
    }

    private void PopulateCell(CastleUnlockCell cell, BuildingCastleUnlock unlock)
    {
        cell.Populate(unlock);
    }
    
}
