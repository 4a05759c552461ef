using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of instances of one prefab, kept under this object. Released instances go back in the
/// queue; what Get does on an empty pool is set by EmptyPoolPolicy.
/// </summary>
public class Pool : MonoBehaviour
{
    public enum EEmptyPoolPolicy
    {
        CreateNewInstance,
        ReturnNothing
    }

    public EEmptyPoolPolicy EmptyPoolPolicy = EEmptyPoolPolicy.CreateNewInstance;

    private readonly Queue<PooledObject> available = new Queue<PooledObject>();
    private GameObject template;
    private Action<PooledObject> constructor;

    /// <summary>Instances made by this pool, in use or not.</summary>
    public int Count { get; private set; }

    public int NumInstancesLeft
    {
        get { return available.Count; }
    }

    /// <summary>Makes count instances of the template; constructor sets each one up once.</summary>
    public void Allocate(GameObject template, int count, Action<PooledObject> constructor)
    {
        this.template = template;
        this.constructor = constructor;
        for (int i = 0; i < count; i++)
        {
            available.Enqueue(CreateInstance());
        }
    }

    /// <summary>An instance taken out of the pool, or null when empty and the policy is ReturnNothing.</summary>
    public PooledObject Get()
    {
        while (available.Count > 0)
        {
            PooledObject pooled = available.Dequeue();
            if (pooled)
            {
                pooled.InPool = false;
                return pooled;
            }
            Count--;
        }
        if (EmptyPoolPolicy == EEmptyPoolPolicy.CreateNewInstance && template)
        {
            PooledObject pooled = CreateInstance();
            pooled.InPool = false;
            return pooled;
        }
        return null;
    }

    internal void Return(PooledObject pooled)
    {
        if (!pooled.InPool)
        {
            pooled.InPool = true;
            pooled.transform.parent = transform;
            available.Enqueue(pooled);
        }
    }

    private PooledObject CreateInstance()
    {
        var instance = (GameObject)Instantiate(template);
        instance.name = template.name;
        instance.transform.parent = transform;
        PooledObject pooled = instance.GetComponent<PooledObject>() ?? instance.AddComponent<PooledObject>();
        pooled.Owner = this;
        pooled.InPool = true;
        Count++;
        if (constructor != null)
        {
            constructor(pooled);
        }
        return pooled;
    }
}
