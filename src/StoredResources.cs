using System;
using System.Collections.Generic;
using com.torvinex.wolf.config;

/// <summary>
/// Amounts of each resource type. Changes raise Changed(type, newTotal, delta); amounts are kept
/// within the cap that CapDelegate gives (-1 for none) and, unless NegativeAllowed, at or above zero.
/// </summary>
public class StoredResources
{
    public readonly Dictionary<ResourceType, int> ResourcesByType = new Dictionary<ResourceType, int>();
    public bool NegativeAllowed;
    public Func<ResourceType, int> CapDelegate;
    public event Action<ResourceType, int, int> Changed;

    public int Get(ResourceType type)
    {
        int amount;
        return ResourcesByType.TryGetValue(type, out amount) ? amount : 0;
    }

    /// <summary>The most that can be stored of type, -1 when unlimited.</summary>
    public int GetCap(ResourceType type)
    {
        return CapDelegate != null ? CapDelegate(type) : -1;
    }

    public void Set(ResourceType type, int amount)
    {
        int cap = GetCap(type);
        int old = Get(type);
        if (cap >= 0 && amount > cap && amount > old)
        {
            amount = Math.Max(old, cap);
        }
        if (!NegativeAllowed && amount < 0)
        {
            amount = 0;
        }
        ResourcesByType[type] = amount;
        if (amount != old && Changed != null)
        {
            Changed(type, amount, amount - old);
        }
    }

    /// <summary>Adds amount (kept within the cap) and returns how much was really added.</summary>
    public int Add(ResourceType type, int amount) { int old = Get(type); Set(type, old + amount); return Get(type) - old; }
    public void Add(Resource resource) { if (resource != null) Add(resource.type, resource.amount); }
    public void Add(IEnumerable<Resource> resources) { if (resources != null) foreach (var r in resources) Add(r); }
    public void Add(StoredResources other) { foreach (var r in other.GetList()) Add(r); }

    /// <summary>Adds these amounts to target.</summary>
    public void AddTo(StoredResources target) { target.Add(this); }

    public bool CanAfford(ResourceType type, int amount) { return amount <= 0 || Get(type) >= amount; }
    public bool CanAfford(Resource cost) { return cost == null || CanAfford(cost.type, cost.amount); }

    public bool CanAfford(IEnumerable<Resource> costs)
    {
        var total = new StoredResources { NegativeAllowed = true };
        total.Add(costs);
        foreach (var pair in total.ResourcesByType)
            if (!CanAfford(pair.Key, pair.Value)) return false;
        return true;
    }

    /// <summary>Takes amount of type away; false (and nothing taken) when there is not enough.</summary>
    public bool Spend(ResourceType type, int amount)
    {
        if (!NegativeAllowed && !CanAfford(type, amount))
        {
            Logger.WarnCh(LogChannels.Reward, "Cannot afford", amount, type, "have", Get(type));
            return false;
        }
        Set(type, Get(type) - amount);
        return true;
    }

    public bool Spend(Resource cost) { return cost == null || Spend(cost.type, cost.amount); }

    public bool Spend(IEnumerable<Resource> costs)
    {
        if (costs == null) return true;
        if (!NegativeAllowed && !CanAfford(costs)) return false;
        foreach (var c in costs) Spend(c);
        return true;
    }

    public bool Spend(StoredResources costs) { return Spend(costs.GetList()); }

    /// <summary>Replaces every amount with the given ones.</summary>
    public void SetFrom(IEnumerable<Resource> resources)
    {
        foreach (var type in new List<ResourceType>(ResourcesByType.Keys)) Set(type, 0);
        if (resources != null) foreach (var r in resources) Set(r.type, Get(r.type) + r.amount);
    }

    /// <summary>The non-zero amounts as config resources.</summary>
    public List<Resource> GetList()
    {
        var list = new List<Resource>();
        foreach (var pair in ResourcesByType)
        {
            if (pair.Value != 0) list.Add(new Resource { type = pair.Key, amount = pair.Value });
        }
        return list;
    }
}
