/*
 * Shows one or two resource costs across three optional slots. With two costs, the pair slots show
 * both and the single slot hides. With only the first cost, the single slot is preferred, else the
 * first pair slot. With none, all slots hide.
 */
using UnityEngine;
using com.torvinex.wolf.config;

public class DualResourcesSymbol : MonoBehaviour, Symbolic 
{
	public ResourceAmountSymbol		InternalRes1;
	public ResourceAmountSymbol		InternalRes2;
	public ResourceAmountSymbol		InternalSingleRes1;

	public virtual void SetCost( int amount, ResourceType resourceType )
	{
		// Wraps a bare amount and type into a Resource with no extra cost.
		SetCost(ConfigUtils.CreateResource(resourceType, amount), null);
	}

	public virtual void SetCost(Resource[] costs)
	{
		// Null or empty input returns early and leaves the slots as they were.
		if (costs == null || costs.Length == 0) 
		{
			return;
		}
		if (costs.Length == 1) 
		{
			SetCost (costs[0], null);
		} 
		else 
		{
			// Costs beyond the second are ignored.
			SetCost (costs[0], costs[1]);
		}
	}

	public virtual void SetCost( Resource cost, Resource extraCost)
	{
		if ( ConfigUtils.HasCost( cost ) && ConfigUtils.HasCost( extraCost ) )
		{
			GameObjectUtils.SetActiveIfExists(InternalRes1, true);

			if ( InternalRes1 != null )
			{
				InternalRes1.SetCost( cost, false );
			}

			if ( ConfigUtils.HasCost( extraCost ) )
			{
				GameObjectUtils.SetActiveIfExists(InternalRes2, true);

				if ( InternalRes2 != null )
				{
					InternalRes2.SetCost( extraCost, false );
				}
			}
			else
			{
				GameObjectUtils.SetActiveIfExists(InternalRes2, false);
			}

			GameObjectUtils.SetActiveIfExists(InternalSingleRes1, false);
		}
		else if ( ConfigUtils.HasCost( cost ) )
		{
			//Show single one!
			if (InternalSingleRes1 != null)
			{
				GameObjectUtils.SetActiveIfExists(InternalSingleRes1, true);
				InternalSingleRes1.SetCost( cost, false );
				GameObjectUtils.SetActiveIfExists(InternalRes1, false);
				GameObjectUtils.SetActiveIfExists(InternalRes2, false);
			}
			else if (InternalRes1 != null)
			{
				GameObjectUtils.SetActiveIfExists(InternalRes1, true);
				InternalRes1.SetCost( cost, false );
				GameObjectUtils.SetActiveIfExists(InternalSingleRes1, false);
				GameObjectUtils.SetActiveIfExists(InternalRes2, false);
			}
		}
		else
		{
			// Also reached when only extraCost has a cost, because the branches test cost first.
			GameObjectUtils.SetAllActive(false, new MonoBehaviour[]{InternalRes1, InternalRes2, InternalSingleRes1});
		}
	}
}
