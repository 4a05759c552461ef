using UnityEngine;

public class BattleResultInfo : MonoBehaviour
{
}
