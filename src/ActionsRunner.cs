using System.Collections.Generic;
using com.torvinex.wolf.config;

/// <summary>Runs config actions for the session, one list after another (per-type effects still to be wired: each is logged on the actions channel).</summary>
public class ActionsRunner
{
    private readonly Queue<BaseAction[]> pending = new Queue<BaseAction[]>();
    private bool running;

    public void Run(BaseAction[] actions)
    {
        if (actions == null) return;
        pending.Enqueue(actions);
        if (running) return;
        running = true;
        try
        {
            while (pending.Count > 0)
                foreach (var action in pending.Dequeue())
                    if (action != null) Logger.InfoCh(LogChannels.Actions, "Run action", action.GetType().Name);
        }
        finally
        {
            running = false;
        }
    }
}
