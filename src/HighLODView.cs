/*
 * Removes its object on Awake when the device's general level of detail is Low.
 */
using UnityEngine;

public sealed class HighLODView : MonoBehaviour
{
    private void Awake()
    {
        if (WolfDevice.GeneralLOD == LODLevel.Low)
        {
            Destroy(gameObject);
            return;
        }
    }
}
