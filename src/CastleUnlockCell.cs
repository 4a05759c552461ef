/*
 * One row of the castle-upgrade unlock list. It shows a "+N" extra count, a new tag, a
 * changed-level marker and the unlocked building's portrait.
 */
using UnityEngine;
using com.torvinex.wolf.config;

public class CastleUnlockCell : MonoBehaviour
{
    [SerializeField]
    private UILabel extraCount;

    [SerializeField]
    private UILabel newLevel;

    [SerializeField]
    private GameObject newTag;
    
    [SerializeField]
    private PortraitPanelSymbol portrait;

    public void Populate(BuildingCastleUnlock unlock)
    {
        // For example, an AddCount of 3 shows "+3", while zero or a negative count leaves the
        // label empty.
        PopulateUtil.Populate(extraCount, unlock.AddCount > 0 ? "+" + StringUtils.AddCommasToNumber(unlock.AddCount) : string.Empty);

        GameObjectUtils.SetActiveIfExists(newTag, unlock.IsNew);
        GameObjectUtils.SetActiveIfExists(newLevel, unlock.ChangedLevel);

        if (portrait)
        {
            if (portrait.ScalingSprite)
            {
                // The sprite's Center is set to x 0.1, y 0, width 0.8 and height 0.8, the same
                // values TroopLevelUnlockCell uses.
                portrait.ScalingSprite.Center = new Rect(0.1f, 0f, 0.8f, 0.8f);
            }
            portrait.SetTemplate(unlock.template, 1, true);
        }
    }
    
}
