using UnityEngine;

public class TroopSelectorDraggableTroop : MonoBehaviour
{
}
