/// <summary>
/// Marks a component as a "symbol": a self-contained UI control (button, label, dialog frame...)
/// that game code drives through its own members rather than through raw NGUI widgets.
/// </summary>
public interface Symbolic
{
}
