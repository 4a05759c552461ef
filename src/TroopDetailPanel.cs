using UnityEngine;

public class TroopDetailPanel : MonoBehaviour
{
}
