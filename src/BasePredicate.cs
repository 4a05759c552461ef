using System;
using System.Collections.Generic;
using com.torvinex.wolf.config;

/// <summary>
/// A configured requirement made checkable: Create picks the predicate class for the template's
/// kind, Evaluate checks it against a context. Watchers can ask to be told when the player's state
/// changes in a way that may change the answer.
/// </summary>
public abstract class BasePredicate
{
    public readonly RequirementTemplate Template;
    private readonly Dictionary<Action, Action> rechecks = new Dictionary<Action, Action>();

    protected BasePredicate(RequirementTemplate template)
    {
        Template = template;
    }

    public abstract bool Evaluate(RequirementContext context);

    /// <summary>True when failing this only means the player lacks resources, which can be bought.</summary>
    public virtual bool IsCostRelated(RequirementContext context)
    {
        return false;
    }

    /// <summary>Why the requirement fails, short enough for a label.</summary>
    public virtual string GetShortMessage(RequirementContext context)
    {
        return Lang.Tran("requirement-not-met", "Requirements not met");
    }

    public static BasePredicate Create(RequirementTemplate template)
    {
        if (template == null)
        {
            return null;
        }
        if (template is RequirementCombinator)
        {
            return new CombinatorPredicate((RequirementCombinator)template);
        }
        if (template is ManaRequirement)
        {
            return new WorldManaPredicate((ManaRequirement)template);
        }
        if (template is WorldVariableRequirement)
        {
            return new WorldVariablePredicate((WorldVariableRequirement)template);
        }
        if (template is BattleInactiveRequirement)
        {
            return new BattleInactivePredicate((BattleInactiveRequirement)template);
        }
        return new ProfilePredicate(template);
    }

    /// <summary>Calls recheck whenever the player's resources, switches, stats, alliance or UI context change.</summary>
    public void AttachUserRecheck(Action recheck)
    {
        if (recheck == null || rechecks.ContainsKey(recheck) || !Session.HasInstance || Session.Instance.Profile == null)
        {
            return;
        }
        Action handler = () => recheck();
        rechecks[recheck] = handler;
        Subscribe(Session.Instance, handler, true);
    }

    public void DetachUserRecheck(Action recheck)
    {
        Action handler;
        if (recheck == null || !rechecks.TryGetValue(recheck, out handler))
        {
            return;
        }
        rechecks.Remove(recheck);
        if (Session.HasInstance)
        {
            Subscribe(Session.Instance, handler, false);
        }
    }

    // One pair of delegates per handler, so that the same instances are added and removed.
    private readonly Dictionary<Action, Delegate[]> wrappers = new Dictionary<Action, Delegate[]>();

    private void Subscribe(Session session, Action handler, bool add)
    {
        UserProfile profile = session.Profile;
        Delegate[] w;
        if (!wrappers.TryGetValue(handler, out w))
        {
            w = new Delegate[]
            {
                new Action<ResourceType, int, int>((type, total, delta) => handler()),
                new Action<PlayerProfile>(p => handler())
            };
            wrappers[handler] = w;
        }
        var resourcesChanged = (Action<ResourceType, int, int>)w[0];
        var membershipChanged = (Action<PlayerProfile>)w[1];
        if (add)
        {
            profile.Resources.Changed += resourcesChanged;
            profile.Info.SwitchesChanged += handler;
            profile.Stats.PreStatChange += handler;
            profile.AllianceMembershipChanged += membershipChanged;
            session.Context.OnNewContextNoArg += handler;
        }
        else
        {
            profile.Resources.Changed -= resourcesChanged;
            profile.Info.SwitchesChanged -= handler;
            profile.Stats.PreStatChange -= handler;
            profile.AllianceMembershipChanged -= membershipChanged;
            session.Context.OnNewContextNoArg -= handler;
            wrappers.Remove(handler);
        }
    }
}
