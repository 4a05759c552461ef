using tptk.animation;
using UnityEngine;

public class ChatAlliTroopRequestItem : AlliPortalDonatePlayerPanel
{
    [SerializeField]
    private UIWidget hitColliderStretch;

    public override void Populate(AllianceTroopDonationRequestNotification notification)
    {
        base.Populate(notification);

        if (commentLbl)
        {
            // The label must be processed for its height to be current.
            commentLbl.ProcessText(); // need to process for height calculations below

            // Pads a single-line comment to at least two lines so every item keeps a minimum
            // height.
            if (commentLbl.height < commentLbl.fontSize*2)
            {
                commentLbl.text += "\n ";
            }
        }

        if (hitColliderStretch)
        {
            hitColliderStretch.Update(); // update this widget so it matches the latest widget before we call update anchors
            UIUtils.UpdateAllAnchors(gameObject); // in case our label resulted in a bigger height that would make hitColliderStretch bigger
        }
    }
}
