/// <summary>Marker an action highlight shows over its target.</summary>
public enum ActionHighlightType
{
    DownArrow = 0
}
