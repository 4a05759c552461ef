using System.Collections.Generic;

/// <summary>The prompt overlays (guide popups) on screen, the first still alive being the current one.</summary>
public class PromptsManager : ISessionManaged
{
    private readonly List<ActionPromptOverlay> prompts = new List<ActionPromptOverlay>();

    public void Add(ActionPromptOverlay prompt) { if (prompt != null && !prompts.Contains(prompt)) prompts.Add(prompt); }
    public void Remove(ActionPromptOverlay prompt) { prompts.Remove(prompt); }

    public ActionPromptOverlay GetCurrent()
    {
        prompts.RemoveAll(p => p == null);
        return prompts.Count > 0 ? prompts[0] : null;
    }

    public void Update() { }
    public void Dispose() { prompts.Clear(); }
}
