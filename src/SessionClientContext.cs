/*
 * Keeps a stack of client contexts, with the last entry as the current one, and decides which
 * configured tutorial actions should run for it. Any push, or removal of the top, starts a
 * two-tick countdown. Update, ticked through Session's managed items, lets that countdown run down
 * outside fade-in transitions and then calls ReevaluateContext. Reevaluation walks the config
 * action groups, sorted and cached until the config changes, and runs the first passing action
 * item of the first passing group through the session's ActionsRunner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.torvinex.wolf.config;
using UnityEngine;

public class SessionClientContext : ISessionManaged
{
    public event Action PreEvaluate;
    public event Action<BaseAction[]> Evaluated;
    
    /// <summary>
    /// Null when the stack is empty.
    /// </summary>
    public ClientContext Context { get { return ContextStack.LastOrDefault(); } }
    /// <summary>
    /// Compared by reference in ApplyActionItem, so the same action array is not started twice in a
    /// row.
    /// </summary>
    public BaseAction[] LastActions { get; private set; }
    readonly List<ClientContext> ContextStack = new List<ClientContext>();
    
    public event Action<ClientContext> OnNewContext;
    public event Action OnNewContextNoArg;
    
    List<KeyValuePair<BasePredicate, ActionGroup>> OrderedActions;
    /// <summary>
    /// Zero means the context is valid and no reevaluation is pending.
    /// </summary>
    int invalidateCountdown;

    Session session;

    /// <summary>
    /// The config subscription made here is removed only by Dispose.
    /// </summary>
    public SessionClientContext()
    {
        Config.GameHandle.ConfigChanged += HandleNewConfig;
    }

    public void SetSession(Session session)
    {
        this.session = session;
    }

    public void PushContext(ClientContext context) 
    {
        // Removing first moves an already stacked context to the top instead of adding a
        // duplicate.
        ContextStack.Remove (context);
        ContextStack.Add(context);
        Logger.InfoCh("actions", "PushContext: " + Context);
        InvalidateContext();
        TriggerNewContext();
    }

    void TriggerNewContext()
    {
        if (OnNewContext != null)
        {
            OnNewContext(Context);
        }

        if(OnNewContextNoArg != null)
        {
            OnNewContextNoArg();
        }
    }

    public void RemoveContext(ClientContext context) 
    {
        int index = ContextStack.IndexOf (context);

        if (index == -1) 
        {
            return;
        }

        ContextStack.RemoveAt (index);

        // Count equals the removed index only when the top entry was removed. For [A,B,C],
        // removing C at index 2 leaves Count 2 and notifies, while removing A at index 0 leaves
        // Count 2 and does not.
        if (ContextStack.Count == index) 
        {
            InvalidateContext ();
            TriggerNewContext ();
        }
    }


    void HandleNewConfig()
    {
        OrderedActions = null;
    }

    //we let a few frames to pass after a context change, so as to permit some flowthrough that might be coming in as a result of the context change.
    public void InvalidateContext()
    {
        invalidateCountdown = 2;
    }

    public void Update()
    {
        // Don't do too early! Curent flow is app resume, battle eval, transition to other scene does not work well
        if (invalidateCountdown > 0 && (Transition.State != TranstionState.FadingIn && Transition.State != TranstionState.FadedIn))
        {
            invalidateCountdown--;
            if (invalidateCountdown == 0)
            {
                ReevaluateContext();
            }
        }
    }

    public bool IsContextValid()
    {
        return invalidateCountdown == 0;
    }

    //returns true if any actions run
    public bool ReevaluateContext()
    {
        if (session == null || session.IsStopped)
        {
            return false;
        }

        Logger.InfoCh("actions", "ReevaluateContext: " + Context);
        // Clearing the countdown here also covers direct calls, so a pending delayed reevaluation
        // does not repeat this one.
        invalidateCountdown = 0;

        if (OrderedActions == null)
        {
            // The predicate list is rebuilt even when tutorials are off, but in that case the
            // method returns before PreEvaluate or Evaluated fire.
            OrderedActions = Config.Shared.actionGroups.Select(g => new KeyValuePair<BasePredicate, ActionGroup>(BasePredicate.Create(g.requirement), g)).ToList();
            OrderedActions.Sort((a, b) => ConfigUtils.NaturalSortCompare(a.Value.id, b.Value.id));
        }

        if (!DeviceSettings.Tutorial || !GameFeatures.Instance.Features_Tutorial)
        {
            return false;
        }

        if (PreEvaluate != null)
        {
            PreEvaluate();
        }

        bool didRun = false;

        if (session.Profile != null && session.Profile.World != null)
        {
            // Cast to uint so it can be compared with abGroups; an empty abGroups list admits
            // every tutorial group.
            var tutorialGroup = (uint)session.Profile.Info.TutorialGroup;
            var context = Session.Instance.RequirementContext;

            foreach (var kv in OrderedActions)
            {
                var actionGroup = kv.Value;

                if (actionGroup.abGroups.Length > 0 && !actionGroup.abGroups.Contains(tutorialGroup))
                {
                    continue;
                }

                if (kv.Key == null)
                {
                    Logger.WarnCh("actions", "null key in actionGroup, tutorialGroup " + tutorialGroup + " -- do you have any null requirements in an actionGroup? " + (kv.Value == null ? "null" : kv.Value.id));
                }

                // A missing group predicate counts as a pass.
                if (kv.Key == null || kv.Key.Evaluate(context))
                {
                    Logger.InfoCh("actions", "Hit action group " + kv.Value.id);
                    foreach (var actionItem in actionGroup.actionItems)
                    {
                        // With a requirement, negateRequirement flips its result through XOR; an
                        // item with no requirement always passes and is never negated. Only the
                        // first passing item runs.
                        if (actionItem.requirement == null || BasePredicate.Create(actionItem.requirement).Evaluate(context) ^ actionItem.negateRequirement)
                        {
                            ApplyActionItem(actionItem, actionGroup);
                            didRun = true;
                            break;
                        }
                    }

                    // The walk stops at the first group whose requirement passes, even if none of
                    // its items passed.
                    break;
                }
            }
        }

        if (!didRun)
        {
            // Clearing this lets the same action array run again the next time it matches.
            LastActions = null;
        }

        if (Evaluated != null)
        {
            Evaluated(LastActions);
        }

        return didRun;
    }

    /// <summary>
    /// Actions are only started, and the analytics event with the group id and item index only
    /// sent, when this item's array differs by reference from the one run last.
    /// </summary>
    void ApplyActionItem(ActionItem actionItem, ActionGroup group)
    {
        if (actionItem.actions != LastActions)
        {
            Logger.InfoCh("actions", "Run actions (with requirement: " + (actionItem.requirement != null ? actionItem.requirement.id : string.Empty));
            Analytics.TrackEvent("tutorialgroup.action", new Dictionary<string, string>()
                {
                    { "ig_item_group", group.id },
                    { "ig_item", Array.IndexOf(group.actionItems, actionItem).ToString() }
                });

            LastActions = actionItem.actions;
            session.Actions.Run(LastActions);
        }
        else
        {
            Logger.InfoCh("actions", "Already running actions (with requirement: " + (actionItem.requirement != null ? actionItem.requirement.id : string.Empty));
        }
    }

    public void Dispose()
    {
        Config.GameHandle.ConfigChanged -= HandleNewConfig;
    }

    public bool Contains(Predicate<ClientContext> predicate)
    {
        return ContextStack.Exists(predicate);
    }
}
