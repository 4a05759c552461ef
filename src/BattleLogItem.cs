using UnityEngine;

public class BattleLogItem : MonoBehaviour
{
}
