/*
 * Unlock-list row that shows a troop portrait cropped like CastleUnlockCell. The portrait is
 * grayed when the player owns no level on that troop's upgrade path.
 */
using UnityEngine;
using com.torvinex.wolf.config;

public class TroopLevelUnlockCell : MonoBehaviour
{
    [SerializeField]
    private PortraitPanelSymbol portrait;

    public void Populate(TroopTemplate troop, bool unlocked)
    {
        if (portrait)
        {
            if (portrait.ScalingSprite)
            {
                portrait.ScalingSprite.Center = new Rect(0.1f, 0f, 0.8f, 0.8f);
            }
            portrait.SetTemplate(troop, -1);

            // An owned level of 0 or less on the troop's upgrade path turns the sprite grayscale.
            if ((portrait.ScalingSprite) && (Session.Instance.Profile.Troops.GetOwnedTroopLevel(troop.upgradePath) <= 0))
            {
                UIUtils.Grayscale(portrait.ScalingSprite);
            }
        }
    }
    
}
