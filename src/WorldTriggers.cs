using System.Collections.Generic;
using com.torvinex.wolf.config;

/// <summary>
/// Runs the setup's scripted triggers (tutorials, campaign levels): when the client context is
/// evaluated, each trigger whose requirement holds runs its actions, once unless repeatable.
/// Also keeps the world variables those scripts read and write.
/// </summary>
public class WorldTriggers : TileWorldComponent
{
    private readonly Dictionary<string, float> variables = new Dictionary<string, float>();
    private readonly HashSet<WorldTrigger> fired = new HashSet<WorldTrigger>();

    /// <summary>Mana last reported by the battle UI.</summary>
    public int LastMana { get; private set; }

    public float GetVariable(string key)
    {
        float value;
        return key != null && variables.TryGetValue(key, out value) ? value : 0f;
    }

    public void SetVariable(string key, WorldVariableMode mode, float value)
    {
        variables[key] = mode == WorldVariableMode.Add ? GetVariable(key) + value : value;
        InvalidateContext();
    }

    public void HandleManaChangeEvent(int mana)
    {
        if (mana != LastMana)
        {
            LastMana = mana;
            InvalidateContext();
        }
    }

    public void OnContextEvaluated()
    {
        if (Setup.Triggers == null || !Session.Exists)
        {
            return;
        }
        foreach (WorldTrigger trigger in Setup.Triggers)
        {
            if ((trigger.repeatable || !fired.Contains(trigger)) && (trigger.requirement == null || Requirements.Eval(trigger.requirement)))
            {
                fired.Add(trigger);
                Logger.InfoCh("tileworld", "Trigger fired: " + trigger.id);
                Session.Instance.Actions.Run(trigger.actions);
            }
        }
    }

    private static void InvalidateContext()
    {
        if (Session.Exists && Session.Instance.Context != null)
        {
            Session.Instance.Context.InvalidateContext();
        }
    }
}
