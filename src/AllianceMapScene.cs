/*
 * Destroys its own game object on the first frame after AllianceMap.Current is null.
 */
using com.torvinex.wolf.config;
using UnityEngine;

public class AllianceMapScene : MonoBehaviour
{
    void Update()
    {
        if (AllianceMap.Current == null)
        {
            Destroy(this.gameObject);
        }
    }
}
