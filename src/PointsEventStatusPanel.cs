using UnityEngine;

public class PointsEventStatusPanel : MonoBehaviour
{
}
