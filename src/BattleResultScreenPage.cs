/*
 * Flags whether this result page is the one currently shown.
 */
using UnityEngine;

public class BattleResultScreenPage : MonoBehaviour
{
    public bool IsActive;
}
