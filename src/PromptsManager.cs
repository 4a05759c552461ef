using System.Collections.Generic;

/// <summary>The prompts (guide popups) waiting to be shown, the first being the current one.</summary>
public class PromptsManager : ISessionManaged
{
    private readonly List<object> prompts = new List<object>();

    public void Add(object prompt) { if (prompt != null && !prompts.Contains(prompt)) prompts.Add(prompt); }
    public void Remove(object prompt) { prompts.Remove(prompt); }
    public object GetCurrent() { return prompts.Count > 0 ? prompts[0] : null; }

    public void Update() { }
    public void Dispose() { prompts.Clear(); }
}
