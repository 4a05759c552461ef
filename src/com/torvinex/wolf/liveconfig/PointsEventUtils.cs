namespace com.torvinex.wolf.liveconfig
{
    /// <summary>Where a points event stands at a time.</summary>
    public static class PointsEventUtils
    {
        public enum EventStates
        {
            Hidden,
            PreActive,
            Active,
            PostActive
        }

        /// <summary>PreActive while visible before the start, Active during the event, PostActive while still visible after it.</summary>
        public static EventStates GetPointsEventState(PointsEvent pointsEvent, ulong timeStamp)
        {
            if (pointsEvent == null)
                return EventStates.Hidden;
            if (timeStamp >= pointsEvent.eventStartTime && timeStamp <= pointsEvent.eventEndTime)
                return EventStates.Active;
            if (timeStamp < pointsEvent.eventStartTime)
                return timeStamp >= pointsEvent.visibleStartTime ? EventStates.PreActive : EventStates.Hidden;
            return timeStamp <= pointsEvent.visibleEndTime ? EventStates.PostActive : EventStates.Hidden;
        }
    }
}
