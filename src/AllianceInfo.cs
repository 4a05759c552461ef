/*
 * Plain holder of an alliance's public details, filled field by field; the string fields start
 * empty rather than null, and SetFlag swaps in a new flag.
 */
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

/// <summary>An alliance's public details: name, flag, message of the day, level and relics.</summary>
public class AllianceInfo
{
    public string Name = string.Empty;
    public string UniqueName = string.Empty;
    public AllianceFlag Flag;
    public string Motto = string.Empty;
    public string MotD = string.Empty;
    public long MotdDate;
    public AllianceMembershipType Type;
    public int TotalLevel;
    public int LeagueLevel;
    public int Honor;
    public int WarsWon;
    public string RelicId = string.Empty;
    public string CurrentBiddingRelicId = string.Empty;

    public void SetFlag(AllianceFlag flag)
    {
        // Keeps the given reference as it is, with no check, so passing null clears the flag.
        Flag = flag;
    }
}
