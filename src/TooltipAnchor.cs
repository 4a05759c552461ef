using UnityEngine;

public class TooltipAnchor : MonoBehaviour
{
}
