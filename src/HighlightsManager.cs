using System.Collections.Generic;

/// <summary>The UI elements currently highlighted for the player (tutorial arrows and such), by id.</summary>
public class HighlightsManager
{
    private readonly HashSet<string> active = new HashSet<string>();

    public bool IsHighlighted(string id) { return id != null && active.Contains(id); }
    public void Add(string id) { active.Add(id); }
    public void Remove(string id) { active.Remove(id); }
    public void Clear() { active.Clear(); }
}
