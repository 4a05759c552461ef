using UnityEngine;

public class LeaderboardEventSectionCell : MonoBehaviour
{
}
