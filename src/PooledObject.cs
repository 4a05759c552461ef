using System;
using UnityEngine;

/// <summary>An instance that belongs to a Pool; Release hands it back instead of destroying it.</summary>
public class PooledObject : MonoBehaviour
{
    /// <summary>Raised as the instance goes back to its pool, so its user can park it.</summary>
    public event Action<PooledObject> OnReleased;

    public Pool Owner { get; internal set; }
    public bool InPool { get; internal set; }

    public void Release()
    {
        if (!Owner)
        {
            Destroy(gameObject);
            return;
        }
        if (InPool)
        {
            return;
        }
        if (OnReleased != null)
        {
            OnReleased(this);
        }
        Owner.Return(this);
    }
}
