using UnityEngine;

public class ResourceDropBattleResultPage : MonoBehaviour
{
}
