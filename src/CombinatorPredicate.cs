/*
 * Wraps a combinator requirement. Its child requirements become predicates once, when the object
 * is built. Evaluation, the cost check and the failure text all walk that child list under the
 * template's operator.
 */
using System.Linq;
using com.torvinex.wolf.config;

/// <summary>And, Or or Not over the combinator's child requirements.</summary>
public class CombinatorPredicate : BasePredicate
{
    public readonly RequirementCombinator template;
    private readonly BasePredicate[] children;

    public CombinatorPredicate(RequirementCombinator requirement) : base(requirement)
    {
        template = requirement;
        // A missing requirement list gives no children, and children that Create returns as null
        // are dropped.
        children = (requirement.requirements ?? new RequirementTemplate[0]).Select(Create).Where(p => p != null).ToArray();
    }

    public override bool Evaluate(RequirementContext context)
    {
        // With no children, And is true while Or and Not are false, since All over nothing is
        // true.
        switch (template.Operator)
        {
            case RequirementOperator.Or:
                return children.Any(c => c.Evaluate(context));
            case RequirementOperator.Not:
                // Not is true when at least one child fails.
                return !children.All(c => c.Evaluate(context));
            default:
                return children.All(c => c.Evaluate(context));
        }
    }

    public override bool IsCostRelated(RequirementContext context)
    {
        // Only an And whose every failing part is about cost counts as a cost-only failure.
        return template.Operator == RequirementOperator.And && children.All(c => c.Evaluate(context) || c.IsCostRelated(context));
    }

    public override string GetShortMessage(RequirementContext context)
    {
        if (!string.IsNullOrEmpty(template.failText))
        {
            return Lang.Tran(template.failText);
        }
        // Only an And points to its first failing child; the other operators fall back to the base
        // message.
        BasePredicate failed = template.Operator == RequirementOperator.And ? children.FirstOrDefault(c => !c.Evaluate(context)) : null;
        return failed != null ? failed.GetShortMessage(context) : base.GetShortMessage(context);
    }
}
