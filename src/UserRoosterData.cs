/*
 * Holds one integer per rooster type, stored in the player data as records keyed by the type's
 * name. Setting a value stores it locally and enqueues an update command carrying just that one
 * type and value.
 */
using System;
using System.Collections.Generic;
using ClientSimulation;
using com.torvinex.wolf.model;

/// <summary>
/// Player component holding the rooster values (badge counters and last-seen times) by rooster
/// type; every change is sent to the server.
/// </summary>
public class UserRoosterData : PlayerComponent
{
    private readonly Dictionary<RoosterType, int> values = new Dictionary<RoosterType, int>();

    public override void PopulateFromTO(PlayerTO to)
    {
        base.PopulateFromTO(to);
        values.Clear();
        if (to.roosters != null)
        {
            foreach (var r in to.roosters)
            {
                RoosterType type;
                // Null entries and ids that do not parse to a RoosterType are dropped without
                // notice.
                if (r != null && Enum.TryParse(r.roosterId, out type))
                {
                    values[type] = r.roosterValue;
                }
            }
        }
    }

    public override void PopulateToTO(PlayerTO to)
    {
        base.PopulateToTO(to);
        var list = new List<RoosterDataTO>();
        foreach (var pair in values)
        {
            list.Add(new RoosterDataTO { roosterId = pair.Key.ToString(), roosterValue = pair.Value });
        }
        to.roosters = list.ToArray();
    }

    public int GetValue(RoosterType type)
    {
        int value;
        // A type with no stored value reads 0.
        return values.TryGetValue(type, out value) ? value : 0;
    }

    public void SetValue(RoosterType type, int value)
    {
        // The command is skipped only when the key is already stored with the same value. Setting
        // 0 on a missing type still stores it and sends it.
        if (GetValue(type) == value && values.ContainsKey(type))
        {
            return;
        }
        values[type] = value;
        comms.UpdateRoostersCommand.TryCreateAndEnqueue(new Dictionary<RoosterType, int> { { type, value } });
    }

    /// <summary>Time values are kept as unix seconds.</summary>
    public DateTime GetValueAsTime(RoosterType type)
    {
        // An unset type reads 0, which converts to the start of unix time.
        return DateUtils.UnixTimeStampSecondsToDateTime(GetValue(type));
    }

    public void SetRoosterToCurrentTime(RoosterType type)
    {
        // Stores the current server time in the same unit that GetValueAsTime reads back.
        SetValue(type, DateUtils.DateTimeToUnixMSTimestampSeconds(ServerTime.Instance.GetCurrentTime()));
    }
}
