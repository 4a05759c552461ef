/*
 * Keeps one alliance's client-side state: an Info record, members and projects that each hold a
 * back-reference to this object, and the perks. PopulateFromTO copies the server's AllianceTO into
 * Info and swaps in a new Perks. PopulateToTO builds an AllianceTO back from the same fields plus
 * Id. Neither touches Members or Projects, which load separately.
 */
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

/// <summary>An alliance as this client knows it: its details, members, projects and perks.</summary>
public class Alliance
{
    public readonly string Id;
    public readonly AllianceInfo Info = new AllianceInfo();
    public readonly AllianceMembers Members;
    public readonly AllianceProjects Projects;
    /// <summary>
    /// Starts as an empty collection, so perk lookups work before the first PopulateFromTO.
    /// </summary>
    public PerksCollection Perks = new PerksCollection(new string[0]);

    public Alliance(string id)
    {
        Id = id;
        Members = new AllianceMembers(this);
        Projects = new AllianceProjects(this);
    }

    public string id { get { return Id; } }
    public string Name { get { return Info.Name; } }
    public string UniqueName { get { return Info.UniqueName; } }

    /// <summary>The local player's membership of this alliance, if any.</summary>
    public AllianceMember FindPlayerMembership()
    {
        var profile = UserProfile.Current;
        return profile != null ? Members.Find(profile.Clide) : null;
    }

    public void PopulateFromTO(AllianceTO to)
    {
        // The TO's id is not copied here; Id is fixed by the constructor.
        Info.Name = to.name;
        Info.UniqueName = to.nameId;
        Info.Flag = to.flag;
        Info.Motto = to.motto;
        Info.MotD = to.motd;
        Info.MotdDate = to.motdDate;
        Info.Type = to.type;
        Info.TotalLevel = to.totalLevel;
        Info.LeagueLevel = to.level;
        Info.Honor = to.honor;
        Info.WarsWon = to.warsWon;
        Info.RelicId = to.ownedRelicId;
        Info.CurrentBiddingRelicId = to.biddingRelicId;
        // The collection is replaced rather than updated, so code must read Perks afresh instead
        // of keeping the old instance.
        Perks = new PerksCollection(to.perkIds);
    }

    public AllianceTO PopulateToTO()
    {
        return new AllianceTO
        {
            id = Id, name = Info.Name, nameId = Info.UniqueName, flag = Info.Flag, motto = Info.Motto, motd = Info.MotD,
            motdDate = Info.MotdDate, type = Info.Type, totalLevel = Info.TotalLevel, level = Info.LeagueLevel, honor = Info.Honor, warsWon = Info.WarsWon,
            ownedRelicId = Info.RelicId, biddingRelicId = Info.CurrentBiddingRelicId, perkIds = Perks.Ids
        };
    }
}
