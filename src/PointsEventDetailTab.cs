/*
 * Detail tab that stores the event through the base class and passes each Populate and Refresh on
 * to its detail and status panels. Either panel may be left unassigned. Populate calls the detail
 * panel's Rebuild, which also gives it the dialog for its close action.
 */
using com.torvinex.wolf.liveconfig;
using UnityEngine;

public class PointsEventDetailTab : PointsEventDialogTab
{
    [SerializeField] private PointsEventDetailPanel detailsPanel;
    [SerializeField] private PointsEventStatusPanel statusPanel;

    public override void Populate( PointsEventDialog dialog, PointsEvent eventData, long timeStamp )
    {
        base.Populate( dialog, eventData, timeStamp );

        if ( detailsPanel != null )
        {
            detailsPanel.Rebuild( dialog, eventData, ( ulong ) timeStamp );
        }

        if ( statusPanel != null )
        {
            statusPanel.Populate( eventData, timeStamp );
        }
    }

    public override void Refresh( PointsEvent eventData, long timeStamp )
    {
        base.Refresh( eventData, timeStamp );

        if ( detailsPanel != null )
        {
            detailsPanel.Refresh( eventData, ( ulong ) timeStamp );
        }

        if ( statusPanel != null )
        {
            statusPanel.Refresh( eventData, timeStamp );
        }
    }
}
