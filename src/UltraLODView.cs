/*
 * Removes its object on Awake unless the device reports ultra level of detail.
 */
using UnityEngine;

public sealed class UltraLODView : MonoBehaviour
{
    private void Awake()
    {
        if (WolfDevice.IsUltraLOD == false)
        {
            Destroy(gameObject);
            return;
        }
    }
}
