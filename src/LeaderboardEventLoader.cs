public abstract class LeaderboardEventLoader<T> : LeaderboardLoader<T>
{
}
