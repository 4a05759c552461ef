/*
 * Base tab that only stores the latest event passed to Populate or Refresh, for subclasses to
 * read.
 */
using com.torvinex.wolf.liveconfig;
using UnityEngine;

public class PointsEventDialogTab : MonoBehaviour
{
    protected PointsEvent pointsEvent;

    public virtual void Populate(PointsEventDialog dialog, PointsEvent eventData, long timeStamp)
    {
        pointsEvent = eventData;
    }

    public virtual void Refresh(PointsEvent eventData, long timeStamp)
    {
        pointsEvent = eventData;
    }
}
