/*
 * Keeps the player's inventory as an array of items, each holding a reward and a count, and raises
 * InventoryChanged after each change. Add merges a reward into the first item that
 * ConfigUtils.CanAggregateInventory matches, or appends a new item. Remove takes away one unit and
 * drops the item when its count reaches zero. Consume removes one unit of a matching item and
 * applies the reward through UserRecords.ApplyReward, which can add to this same inventory. The
 * query methods expand items by count or join them with config data such as material elements and
 * boost definitions.
 */
using System;
using System.Linq;
using ClientSimulation;
using UnityEngine;
using System.Collections.Generic;

public class UserInventory : PlayerComponent
{
    
    public event Action InventoryChanged;
    /// <summary>
    /// Starts as an empty array, so the loops below have something to iterate before any sync.
    /// </summary>
    public com.torvinex.wolf.model.InventoryItemTO[] Items = new com.torvinex.wolf.model.InventoryItemTO[0];

    public override void PopulateFromTO(com.torvinex.wolf.model.PlayerTO to)
    {
        base.PopulateFromTO(to);
        // When the transfer object has no inventory, the items already held are kept rather than
        // cleared.
        if (to.inventory != null)
        {
            Items = to.inventory.items;
        }
    }

    public void Clear()
    {
        ArrayUtils.ClearArray(ref Items);
        if(InventoryChanged != null)
        {
            InventoryChanged();
        }
    }
    
    public void Add(com.torvinex.wolf.config.BaseReward baseReward)
    {
        // A chest reward carries its own quantity; every other reward counts as one unit.
        int quantity = 1;
        if (baseReward is com.torvinex.wolf.config.ChestReward) {
            quantity = ((com.torvinex.wolf.config.ChestReward)baseReward).quantity;
        }
        foreach (var i in Items)
        {
            // Only the first matching item grows. For example, adding a chest reward with quantity
            // 2 to a matching item with count 3 gives a count of 5.
            if (ConfigUtils.CanAggregateInventory(i.reward, baseReward))
            {
                i.count += quantity;

                if (InventoryChanged != null)
                {
                    InventoryChanged();
                }

                return;
            }
        }

        // clone last
        if (baseReward is com.torvinex.wolf.config.ChestReward) {
            // The new item gets a deep copy with quantity set to 1, so the stored reward does not
            // share the caller's object and the count lives only in the item's count. Adding a
            // chest reward with quantity 3 gives an item with count 3 whose reward says 1.
            baseReward = (com.torvinex.wolf.config.ChestReward)baseReward.DeepCopy();
            ((com.torvinex.wolf.config.ChestReward)baseReward).quantity = 1;
        }
        ArrayUtils.AddToArray(ref Items, new com.torvinex.wolf.model.InventoryItemTO { count = quantity, reward = baseReward });

        if(InventoryChanged != null)
        {
            InventoryChanged();
        }
    }
    
    /// <summary>
    /// Pass announce as false when the caller raises InventoryChanged itself, so one change fires
    /// one event.
    /// </summary>
    public void Remove(com.torvinex.wolf.model.InventoryItemTO item, bool announce = true)
    {
        item.count--;
        // An item with count 1 reaches 0 here and leaves the array; a higher count stays in place.
        if (item.count == 0)
        {
            ArrayUtils.RemoveFromArray(ref Items, item);
        }

        if (InventoryChanged != null && announce)
        {
            InventoryChanged();
        }
    }

    public UserRecords.RewardResults? Consume(com.torvinex.wolf.config.BaseReward baseReward)
    {
        foreach (var b in Items)
        {
            if (ConfigUtils.CanAggregateInventory(b.reward, baseReward))
            {
                // The unit is taken away without an event, and the event is raised once after the
                // reward is applied.
                Remove(b, false);
               
                // ApplyReward gets this inventory, so rewards such as boosters or duplicate-titan
                // materials are added back into it. The method returns right after, so the loop
                // does not resume over a reassigned Items.
                var results = ((UserProfile)Profile).Records.ApplyReward(baseReward, this);

                if (InventoryChanged != null)
                {
                    InventoryChanged();
                }
                
                return results;
            }
        }

        // Null means no item matched, and in that case nothing is removed or applied.
        return null;
    }

    public List<com.torvinex.wolf.config.EvolutionMaterialReward> GetAllEvolutionMaterials()
    {
        var items = new List<com.torvinex.wolf.config.EvolutionMaterialReward>();

        if (Items != null)
        {
            foreach (var i in Items)
            {
                if (i.reward is com.torvinex.wolf.config.EvolutionMaterialReward)
                {
                    // Each unit gets its own entry, so an item with count 3 adds the same reward
                    // object three times.
                    for (int j = 0; j < i.count; j++)
                    {
                        var reward = i.reward;
                        if (reward is com.torvinex.wolf.config.EvolutionMaterialReward) {
                            items.Add((com.torvinex.wolf.config.EvolutionMaterialReward)reward);
                        }
                    }
                }
            }
        }
        
        return items;
    }


    public List<com.torvinex.wolf.config.MaterialReward> GetAllMaterials()
    {
        var items = new List<com.torvinex.wolf.config.MaterialReward>();
        
        if (Items != null)
        {
            foreach (var i in Items)
            {
                if (i.reward is com.torvinex.wolf.config.MaterialReward)
                {
                    // Same expansion as above: the list length is the total unit count of all
                    // material items.
                    for (int j = 0; j < i.count; j++)
                    {
                        var reward = i.reward;
                        if (reward is com.torvinex.wolf.config.MaterialReward) {
                            items.Add((com.torvinex.wolf.config.MaterialReward)reward);
                        }
                    }
                }
            }
        }
        
        return items;
    }

    public List<com.torvinex.wolf.config.MaterialReward> GetAllMaterialsForElement(com.torvinex.wolf.config.TitanElementType element)
    {
        return GetAllMaterials();
    }

    public bool OwnsTitanElementType(com.torvinex.wolf.config.TitanElementType type)
    {
        foreach (var itemTO in Items)
        {
            if (itemTO.reward is com.torvinex.wolf.config.MaterialReward)
            {
                // The element is not on the inventory reward, so each material id is looked up in
                // shared config. The first material of the given element returns true.
                var mat = Config.Shared.GetEnhanceMaterialById(((com.torvinex.wolf.config.MaterialReward)itemTO.reward).material_id);
                if (mat != null && mat.materialElement == type)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public int GetRoosterCount()
    {
        var count = 0;
        // The last inventory view time is converted to a Unix millisecond timestamp so it can be
        // compared with updatedTime. With a view time of 1000, items updated at 900 and 1200 give
        // a count of 1.
        var viewTime = DateUtils.DateTimeToUnixMSTimestamp(RoosterUtils.GetRoosterValueAsTime(RoosterType.InventoryViewTime));
        foreach (var item in Items)
        {
            if (item.updatedTime > viewTime)
            {
                count++;
            }
        }

        return count;
    }

	public com.torvinex.wolf.model.InventoryItemTO FindOwnedChest(com.torvinex.wolf.config.ClientChestTemplate chestConfig)
	{		
		// Each public overload passes only the chest id to the private lookup below.
		return FindOwnedChest(chestConfig.id);
	}

	public com.torvinex.wolf.model.InventoryItemTO FindOwnedChest(com.torvinex.wolf.config.ShopChestItem chestConfig)
	{		
		return FindOwnedChest(chestConfig.id);
	}

	public com.torvinex.wolf.model.InventoryItemTO FindOwnedChest(com.torvinex.wolf.liveconfig.ShopChestConfig chestConfig)
	{		
		return FindOwnedChest(chestConfig.id);
	}

	private com.torvinex.wolf.model.InventoryItemTO FindOwnedChest(string chestId)
	{
		foreach (var it in Items)
		{
			// Matches on chestId_id of chest rewards; the first matching item is returned and null
			// if none match.
			if(it.reward != null && it.reward is com.torvinex.wolf.config.ChestReward && ((com.torvinex.wolf.config.ChestReward)it.reward).chestId_id == chestId)
			{
				return it;
			}
		}
		
		return null;
	}
    
    public int GetTotalMaterialQuantity(com.torvinex.wolf.config.TitanElementType element)
    {
       int quantity = 0;
        
        foreach (var i in Items)
        {
            if (i != null && i.reward != null && i.reward is com.torvinex.wolf.config.MaterialReward)
            {
                var mat = Config.Shared.GetEnhanceMaterialById(((com.torvinex.wolf.config.MaterialReward)i.reward).material_id);
                if (mat != null && mat.materialElement == element)
                {
                    // The sum is experience points, not item count. A material giving 50
                    // experience held with count 4 adds 200.
                    quantity += ((int)mat.experienceGiven) * i.count;
                }
            }
        }
        
        return quantity;
    }
    
    public void SpendBoosts(List<com.torvinex.wolf.config.BaseBoost> boosts)
    {
        foreach (var boost in boosts)
        {
            // Each entry spends one unit, so a boost listed twice spends two. Each removal raises
            // InventoryChanged on its own.
            SpendBoost(boost.id);
        }
    }

    private void SpendBoost(string boost)
    {
        // Only the first item whose booster reward has this boost id is used. An id with no
        // matching item is ignored.
        var owned = Items.FirstOrDefault(o => o.reward != null && o.reward is com.torvinex.wolf.config.BattleBoosterReward && 
                                                ((com.torvinex.wolf.config.BattleBoosterReward)o.reward).boost_id == boost);
        if (owned != null)
        {
            Remove(owned);
        }
    }

    /// <summary>Returns an empty list if none</summary>
    public List<OwnedBoost> FindOwnedBoosts(System.Predicate<com.torvinex.wolf.config.BaseBoost> filter = null)
    {
        var results = new List<OwnedBoost>();

        foreach (var io in Items)
        {
            // Items with a zero count, no reward or a non-booster reward are skipped.
            if (io.count == 0 || io.reward == null || !(io.reward is com.torvinex.wolf.config.BattleBoosterReward))
            {
                continue;
            }

            var boostId = ((com.torvinex.wolf.config.BattleBoosterReward)io.reward).boost_id;
            var boost = Config.Shared.GetBoostById(boostId);
            // Boost ids that shared config cannot resolve are left out of the results; a null
            // filter accepts every resolved boost.
            if (boost != null)
            {
                if (filter == null || filter(boost))
                {
                    results.Add(new OwnedBoost(boost){Count = io.count});
                }
            }
        }

        return results;
    }
}
