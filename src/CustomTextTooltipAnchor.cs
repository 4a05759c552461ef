using UnityEngine;

public class CustomTextTooltipAnchor : TooltipAnchor
{
}
