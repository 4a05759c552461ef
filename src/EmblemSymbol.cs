using UnityEngine;

public class EmblemSymbol : MonoBehaviour, Symbolic
{
}
