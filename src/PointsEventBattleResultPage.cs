using UnityEngine;

public class PointsEventBattleResultPage : MonoBehaviour
{
}
