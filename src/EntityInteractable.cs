/// <summary>
/// A component with its own touchable badge in the village (e.g. a harvest bubble); a press on
/// the badge is handled by it instead of selecting the building.
/// </summary>
public interface EntityInteractable
{
    /// <summary>True when the current press landed on the badge and was handled.</summary>
    bool PressedOnCanvasView();
}
