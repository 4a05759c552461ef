/*
 * Gives a model instance back to its pool if it has a PooledObject, otherwise destroys it. A
 * destroyed Model does nothing.
 */
using UnityEngine;

public sealed class Model : MonoBehaviour 
{
    public void Release()
    {
        if (this != null)
        {
            var pooledObject = GetComponent<PooledObject>();
            if (pooledObject != null)
            {
                pooledObject.Release();
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }    
}
