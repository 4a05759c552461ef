/*
 * Holds one player's state as a list of PlayerComponent parts plus resources, raw profile TOs,
 * perks and alliance membership. The constructor registers four components. PopulateFromTO
 * replaces the profile TOs, hands the TO to each component in registration order, reads resources
 * and alliance, and can build a TileWorld from the village layout. PopulateToTO goes the other
 * way, and the Send methods queue server commands built from stored fields.
 */
using System;
using System.Collections.Generic;
using ClientSimulation;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using comms;

/// <summary>
/// A player's state: resources, titans, troops, info and alliance membership, plus the components a
/// subclass adds. It is filled from a PlayerTO and written back to one; the home world is built from
/// the TO's village layout when asked for.
/// </summary>
public class PlayerProfile
{
    /// <summary>
    /// Registration order; both Populate methods visit the components in this order.
    /// </summary>
    private readonly List<PlayerComponent> components = new List<PlayerComponent>();
    private AllianceMember allianceMembership;

    public readonly StoredResources Resources = new StoredResources();
    public readonly PlayerTitans Titans;
    public readonly PlayerTroops Troops;
    public readonly PlayerInfo Info;
    public readonly PlayerStatues Statues;
    public ProfileExtraTO profileExtraTo = new ProfileExtraTO();
    public ProfileTO profileTo = new ProfileTO();
    public PerksCollection Perks = new PerksCollection(new string[0]);
    public AllianceMembershipRequestTO MembershipRequest;

    public TileWorld World { get; private set; }

    public PlayerProfile()
    {
        // AddComponent sets each component's Profile before anything populates it.
        AddComponent(Titans = new PlayerTitans());
        AddComponent(Troops = new PlayerTroops());
        AddComponent(Info = new PlayerInfo());
        AddComponent(Statues = new PlayerStatues());
    }

    public string Clide { get { return profileTo.clide; } set { profileTo.clide = value; } }
    public string Name { get { return profileTo.name; } set { profileTo.name = value; } }
    public string UniqueName { get { return profileTo.nameId; } }
    public bool IsDebug { get { return profileTo.debug; } }
    public bool IsFemale { get { return profileTo.female; } }

    public EntityOwner EntitiesOwner
    {
        // Finds the owner whose player info points back at this profile. The result is null
        // without a world or a match, which makes CastleLevel 0.
        get { return World != null ? World.Owners.AllOwners.Find(o => o.PlayerInfo != null && o.PlayerInfo.Profile == this) : null; }
    }

    public int CastleLevel
    {
        get { var owner = EntitiesOwner; return owner != null ? owner.CastleLevel : 0; }
    }

    public AllianceMember AllianceMembership
    {
        get { return allianceMembership; }
        set
        {
            // A reference check, so assigning the same member raises nothing; the event fires
            // after the field already holds the new value.
            if (allianceMembership == value)
                return;
            var previous = allianceMembership;
            allianceMembership = value;
            OnAllianceMembershipChanged(previous);
        }
    }

    public Alliance Alliance
    {
        get { return allianceMembership != null ? allianceMembership.Alliance : null; }
    }

    public bool InAlliance
    {
        get { return Alliance != null; }
    }

    public event Action<PlayerProfile> AllianceMembershipChanged;

    /// <summary>
    /// Overrides get the old membership in prevMembership; the event is raised only if they call
    /// base.
    /// </summary>
    protected virtual void OnAllianceMembershipChanged(AllianceMember prevMembership)
    {
        if (AllianceMembershipChanged != null)
            AllianceMembershipChanged(this);
    }

    public void AddComponent(PlayerComponent component)
    {
        component.Profile = this;
        components.Add(component);
    }

    public virtual void SetWorld(TileWorld world)
    {
        World = world;
    }

    /// <summary>
    /// Reads the player. populateBasic is for the local player and builds the home world from the
    /// village layout; populateComplete is for other players, whose world the caller builds.
    /// </summary>
    public void PopulateFromTO(PlayerTO to, bool populateBasic, bool populateComplete)
    {
        // Replaced before the components run; a TO without these parts gets empty ones rather than
        // null.
        profileTo = to.profile ?? new ProfileTO();
        profileExtraTo = to.profileExtra ?? new ProfileExtraTO();
        foreach (var component in components)
        {
            component.PopulateFromTO(to);
        }
        Resources.SetFrom(to.resources);
        // Without a Session instance, or with no alliance in the TO, the membership is cleared,
        // which raises AllianceMembershipChanged if one was set.
        if (to.alliance != null && Session.HasInstance)
        {
            var alliance = Session.Instance.Alliances.PopulateFromTO(to.alliance, false);
            // The member is looked up or added by this profile's clide and name, which were read
            // just above.
            AllianceMembership = alliance != null ? alliance.Members.FindOrAdd(Clide, Name) : null;
            // The sync names no role: until SyncMembershipRole tells otherwise, a new membership holds the default one.
            if (AllianceMembership != null && AllianceMembership.Role == null)
            {
                AllianceMembership.Role = AllianceUtils.GetDefaultRole();
            }
        }
        else
        {
            AllianceMembership = null;
        }
        // A player without a village layout keeps its previous World.
        if (populateBasic && to.villageLayout != null)
        {
            // The setup lists this profile as its only player.
            var setup = new CanvasWorldSetup(to.villageLayout, new List<WorldPlayerInfo> { new WorldPlayerInfo(0, this) });
            SetWorld(new TileWorld(setup));
        }
    }

    /// <summary>The player as a transfer object, with the home world's current layout.</summary>
    public PlayerTO PopulateToTO()
    {
        var to = new PlayerTO();
        to.profile = profileTo;
        to.profileExtra = profileExtraTo;
        to.resources = Resources.GetList().ToArray();
        // Without a world the TO carries no village layout.
        if (World != null)
        {
            to.villageLayout = World.Factory.PopulateLayoutTO(null);
        }
        if (Alliance != null)
        {
            to.alliance = Alliance.PopulateToTO();
        }
        // Components write last, so they can overwrite fields set above; PlayerInfo, for one,
        // fills to.profile.
        foreach (var component in components)
        {
            component.PopulateToTO(to);
        }
        return to;
    }

    /// <summary>
    /// Each Send method only queues a command from values already held in profileExtraTo or Troops,
    /// so those values must be set before calling.
    /// </summary>
    public void SendRateGame()
    {
        UpdateRateGameCommand.CreateAndEnqueue(profileExtraTo.rateGameConfirmedTime, profileExtraTo.rateGameDismissedTime, profileExtraTo.rateGameClientVersion);
    }

    public void SendPushNotificationTimes()
    {
        UpdatePushNotificationTimesCommand.CreateAndEnqueue(profileExtraTo.pushNotificationConfirmedTime, profileExtraTo.pushNotificationDismissedTime);
    }

    public void SendPreviousBattleSetup()
    {
        UpdatePreviousBattleSetupCommand.CreateAndEnqueue(Troops.BattleSetup);
    }
}
