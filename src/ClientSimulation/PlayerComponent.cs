using com.torvinex.wolf.model;

namespace ClientSimulation
{
    /// <summary>One part of a player's state, kept by its PlayerProfile and read from / written to the player transfer object.</summary>
    public abstract class PlayerComponent
    {
        public PlayerProfile Profile { get; internal set; }

        /// <summary>The profile's extra fields (timers, tutorial, ratings...), shared by all components.</summary>
        public ProfileExtraTO profileExtraTo
        {
            get { return Profile.profileExtraTo; }
        }

        public virtual void PopulateFromTO(PlayerTO to)
        {
        }

        public virtual void PopulateToTO(PlayerTO to)
        {
        }
    }
}
