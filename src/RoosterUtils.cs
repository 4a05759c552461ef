using System;
using com.torvinex.wolf.config;

/// <summary>Shortcuts to the local player's rooster values and the titan badge formula.</summary>
public static class RoosterUtils
{
    static UserRoosterData Data
    {
        get { return Session.HasProfile ? Session.Instance.Profile.RoosterData : null; }
    }

    public static int GetRoosterValue(RoosterType type)
    {
        var data = Data;
        return data != null ? data.GetValue(type) : 0;
    }

    public static DateTime GetRoosterValueAsTime(RoosterType type)
    {
        var data = Data;
        return data != null ? data.GetValueAsTime(type) : DateUtils.UnixTimeStampSecondsToDateTime(0);
    }

    public static void SetCount(RoosterType type, int count)
    {
        var data = Data;
        if (data != null)
        {
            data.SetValue(type, count);
        }
    }

    /// <summary>The badge shows 1 while the owned titan has the xp to level up below the level cap.</summary>
    public static void SetIndividualTitanRooster(RoosterSymbol rooster, TitanTemplate titan)
    {
        rooster.SetRoosterFormula((RoosterDelegate)(() =>
        {
            if (!Session.HasProfile || titan == null)
            {
                return 0;
            }
            var titans = Session.Instance.Profile.Titans;
            int level = titans.GetTitanLevel(titan);
            return level > 0 && level < titans.TitanLevelCap && titans.GetTitanXp(titan) >= titans.GetTitanXpCap(titan) ? 1 : 0;
        }));
    }
}
