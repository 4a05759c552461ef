using UnityEngine;

public class GuardianSeasonBattleResultPage : MonoBehaviour
{
}
