using UnityEngine;

public class BaseLeaderboardLoader : MonoBehaviour
{
}
