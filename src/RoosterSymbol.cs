using UnityEngine;

public class RoosterSymbol : MonoBehaviour, Symbolic
{
}
