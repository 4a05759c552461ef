using System;
using System.Collections.Generic;
using com.torvinex.wolf.liveconfig;
using com.torvinex.wolf.model;

/// <summary>
/// The player's scores in the points events, by event id. Stat gains are credited to every
/// published event that counts that stat and runs at the time of the gain.
/// </summary>
public class EventScores
{
    private readonly Dictionary<string, int> scores = new Dictionary<string, int>();

    public event Action<string, int> ScoreChanged;

    public void PopulateFromTO(EventScoreTO to)
    {
        if (to == null)
        {
            return;
        }
        scores.Clear();
        for (int i = 0; i < to.eventIds.Length && i < to.scores.Length; i++)
        {
            scores[to.eventIds[i]] = to.scores[i];
        }
    }

    public int GetScore(string eventId)
    {
        int score;
        return eventId != null && scores.TryGetValue(eventId, out score) ? score : 0;
    }

    public void SetScoreForEvent(PointsEvent pointsEvent, int score)
    {
        scores[pointsEvent.id] = score;
        if (ScoreChanged != null)
        {
            ScoreChanged(pointsEvent.id, score);
        }
    }

    /// <summary>Adds amount to each event scoring statId that is active at timeStamp (unix ms).</summary>
    public void AddScore(string statId, long timeStamp, int amount)
    {
        if (amount == 0 || string.IsNullOrEmpty(statId))
        {
            return;
        }
        foreach (var pointsEvent in PointsEventExtension.GetAllActiveEvents(timeStamp))
        {
            if (pointsEvent.statId == statId)
            {
                SetScoreForEvent(pointsEvent, GetScore(pointsEvent.id) + amount);
            }
        }
    }
}
