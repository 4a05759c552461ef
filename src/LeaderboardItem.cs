using UnityEngine;

public class LeaderboardItem : MonoBehaviour
{
}
