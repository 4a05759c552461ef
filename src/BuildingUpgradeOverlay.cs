/*
 * Places an upgrade flag at a preset local position for 3x3, 4x4 or 5x5 building footprints.
 */
using UnityEngine;

public class BuildingUpgradeOverlay : MonoBehaviour
{
    [SerializeField]
    private Transform flag;
    [SerializeField]
    Vector3 Pos3x3;
    [SerializeField]
    Vector3 Pos4x4;
    [SerializeField]
    Vector3 Pos5x5;

    public static bool IsSupportedSize(int size)
    {
        return size <= 5 && size >= 3;
    }

    public void SetBuildingSize(int size)
    {
        if (flag)
        {
            Vector3 pos = Vector3.zero;
            switch (size)
            {
                // Any size other than 4 or 5, supported or not, uses the 3x3 position. Nothing
                // moves if no flag is assigned.
                default:
                    pos = Pos3x3;
                    break;
                case 4:
                    pos = Pos4x4;
                    break;
                case 5:
                    pos = Pos5x5;
                    break;
            }
            flag.localPosition = pos;
        }

    }

}
