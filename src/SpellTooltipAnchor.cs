using UnityEngine;

public class SpellTooltipAnchor : TooltipAnchor
{
}
