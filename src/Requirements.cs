using System;
using System.Collections;
using System.Collections.Generic;
using com.torvinex.wolf.config;

/// <summary>
/// Checks configured requirements for the player (Eval, EvalBuilding) and guards actions that need
/// requirements met and costs affordable (Act): the callback hears Success, and on failure the
/// player is told why.
/// </summary>
public static class Requirements
{
    /// <summary>The outcome of a check: whether it passed and, if not, the predicate that failed.</summary>
    public class EvalResult
    {
        public readonly bool Passed;
        public readonly BasePredicate Predicate;
        public readonly RequirementContext Context;

        public EvalResult(bool passed, BasePredicate predicate, RequirementContext context)
        {
            Passed = passed;
            Predicate = predicate;
            Context = context;
        }

        /// <summary>True when the only thing missing is resources (which the player could get).</summary>
        public bool IsCostRelatedRequirementOnly()
        {
            return !Passed && Predicate != null && Predicate.IsCostRelated(Context);
        }

        public static implicit operator bool(EvalResult result)
        {
            return result != null && result.Passed;
        }
    }

    /// <summary>A cost as a requirement: the player must be able to afford every resource.</summary>
    private class CostPredicate : BasePredicate
    {
        private readonly List<Resource> costs;

        public CostPredicate(List<Resource> costs) : base(null)
        {
            this.costs = costs;
        }

        public override bool Evaluate(RequirementContext context)
        {
            return context.Profile != null && context.Profile.Resources.CanAfford(costs);
        }

        public override bool IsCostRelated(RequirementContext context)
        {
            return true;
        }

        public override string GetShortMessage(RequirementContext context)
        {
            foreach (Resource cost in costs)
            {
                if (context.Profile == null || !context.Profile.Resources.CanAfford(cost))
                {
                    return Lang.Tran("requires-resource", "resource", cost.type.ToString(), "Not enough [resource]");
                }
            }
            return base.GetShortMessage(context);
        }
    }

    /// <summary>The castle level allows no more buildings of the target's kind.</summary>
    private class BuildLimitPredicate : BasePredicate
    {
        public BuildLimitPredicate() : base(null)
        {
        }

        public override bool Evaluate(RequirementContext context)
        {
            EntityTemplate target = context.Target;
            if (target == null || target.level > 1 || target.upgradePath == null || target.upgradePath.maximumPerCastleLevel == null
                || target.upgradePath.maximumPerCastleLevel.Length == 0 || context.Profile == null || context.Profile.World == null)
            {
                return true;
            }
            int max = target.upgradePath.maximumPerCastleLevel.ElementAtClamped(context.Profile.CastleLevel);
            return TileWorldUtils.CountBuildingsByUpgradePath(context.Profile.World, target.upgradePath.id) < max;
        }

        public override string GetShortMessage(RequirementContext context)
        {
            return Lang.Tran("requires-max-built", "Maximum number built");
        }
    }

    private static RequirementContext DefaultContext()
    {
        return Session.HasInstance ? Session.Instance.RequirementContext : new RequirementContext(null);
    }

    public static EvalResult Eval(RequirementTemplate template, RequirementContext context = null)
    {
        return Check(BasePredicate.Create(template), context ?? DefaultContext());
    }

    public static EvalResult Eval(BasePredicate predicate)
    {
        return Check(predicate, DefaultContext());
    }

    /// <summary>Whether the context's target building may be built or upgraded now: its requirement, the build limit, then its cost.</summary>
    public static EvalResult EvalBuilding(RequirementContext context)
    {
        EntityTemplate target = context.Target;
        if (target == null)
        {
            return new EvalResult(true, null, context);
        }
        EvalResult result = Check(BasePredicate.Create(target.requirement), context);
        if (!result.Passed)
        {
            return result;
        }
        result = Check(new BuildLimitPredicate(), context);
        if (!result.Passed)
        {
            return result;
        }
        return Check(new CostPredicate(Costs(target.cost, target.extraCost)), context);
    }

    private static EvalResult Check(BasePredicate predicate, RequirementContext context)
    {
        if (predicate == null || DeviceSettings.SkipReqs)
        {
            return new EvalResult(true, null, context);
        }
        return new EvalResult(predicate.Evaluate(context), predicate, context);
    }

    private static List<Resource> Costs(params Resource[] costs)
    {
        var list = new List<Resource>();
        foreach (Resource cost in costs)
        {
            if (ConfigUtils.HasCost(cost))
            {
                list.Add(cost);
            }
        }
        return list;
    }

    /// <summary>Goes on when the player can pay the cost.</summary>
    public static void Act(Resource cost, Action<RequirementActionResult> callback)
    {
        Act(Costs(cost), callback);
    }

    /// <summary>Goes on when the player can pay every cost the enumerator yields (Resource items).</summary>
    public static void Act(IEnumerator costs, Action<RequirementActionResult> callback)
    {
        var list = new List<Resource>();
        while (costs != null && costs.MoveNext())
        {
            Resource cost = costs.Current as Resource;
            if (ConfigUtils.HasCost(cost))
            {
                list.Add(cost);
            }
        }
        Act(list, callback);
    }

    /// <summary>Goes on when the building (count of them) may be built or upgraded and paid for.</summary>
    public static void Act(EntityTemplate building, Action<RequirementActionResult> callback, int count = 1)
    {
        var context = new RequirementContext(Session.Instance.Profile, building, Session.Instance.Context.Context);
        EvalResult result = Check(BasePredicate.Create(building.requirement), context);
        if (result.Passed && count <= 1)
        {
            result = Check(new BuildLimitPredicate(), context);
        }
        if (!result.Passed)
        {
            Finish(result, callback);
            return;
        }
        var costs = new List<Resource>();
        foreach (Resource cost in Costs(building.cost, building.extraCost))
        {
            costs.Add(ConfigUtils.CreateResource(cost.type, cost.amount * Math.Max(1, count)));
        }
        Act(costs, callback);
    }

    private static void Act(List<Resource> costs, Action<RequirementActionResult> callback)
    {
        var context = new RequirementContext(Session.HasInstance ? Session.Instance.Profile : null);
        Finish(Check(new CostPredicate(costs), context), callback);
    }

    private static void Finish(EvalResult result, Action<RequirementActionResult> callback)
    {
        if (!result.Passed)
        {
            string message = result.Predicate.GetShortMessage(result.Context);
            Logger.InfoCh("requirements", "Action blocked:", message);
            AlertToast.AddToRootUI(message);
        }
        if (callback != null)
        {
            callback(new RequirementActionResult(result.Passed, result.Passed ? null : result.Predicate));
        }
    }
}
