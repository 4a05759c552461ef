using UnityEngine;

public class AutoFlagColour : MonoBehaviour
{
}
