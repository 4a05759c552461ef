using System;
using System.Linq;
using System.Collections.Generic;

//it is common to to a thing happen at a time when it can't, because other stuff is happening
//for example, trying to trigger an attack on another player in the middle of a battle will cause exceptions because of dirty state from the battle
//this class allows us to queue changes to be made at well-defined, appropriate or convenient points such as at the end of battles, at the end of level up effects, to let the user acknowledge new data, etc.

//note: all code here depends on game state being in sync with the server, no callers may apply changes optimistically

public class SessionCallbackQueues
{
    //UI events. For these, the callback should run in an MonoBehaviour context, and should contain UI requests
    public static int PRIORITY_IMMEDIATE = 0;
    
    public static int PRIORITY_HIGH = 10;
    public static int PRIORITY_MEDIUM = 100;
    public static int PRIORITY_LOW = 500;

    /// <summary>
    /// Lower priority values run first, and 0 is the default. The sort runs after each add, and
    /// List.Sort is not stable, so items with equal priority may not keep their queue order.
    /// </summary>
    public void QueueCanvas(Action callback, int priority = 0)
    {
        var item = new QueueItem ();
        item.action = callback;
        item.priority = priority;

        canvasCallbackQueue.Add (item);

        canvasCallbackQueue.Sort ((x, y) => x.priority - y.priority);
    }

    public void QueueCanvasUnique(Action callback, int priority = 0)
    {
        // Uniqueness is checked by delegate equality, so a new lambda instance is always treated
        // as a new entry.
        var item = canvasCallbackQueue.Find (x => x.action == callback);
        
        if (item == null) 
        {
            QueueCanvas (callback, priority);
        }
    }

    public bool PopCanvasQueue(CanvasHud hud)
    {
        // At most one callback runs per call, and only when no dialog is open and no scene travel
        // or transition is in progress.
        if (canvasCallbackQueue.Count > 0 && !RootUI.Instance.HasDialog && !Session.Instance.Scenes.TravellingOrTransitioning)
        {
            var item = canvasCallbackQueue [0];

            canvasCallbackQueue.RemoveAt (0);

            item.action ();

            return true;
        }

        return false;
    }


    //Non-battle events. For these, the session should be in a networking-operable state (not mid battle, not travelling, etc.)
    public void QueueNonBattle(Action callback, bool iap = false, int priority = 0)
    {
        var item = new QueueItem ();
        item.action = callback;
        item.priority = priority;

        nonBattleCallbackQueue.Add (item);

        nonBattleCallbackQueue.Sort ((x, y) => x.priority - y.priority);

        // IAP items share one QueueItem with the main queue. Popping from either queue removes the
        // item from both, so it runs once.
        if (iap)
        {
            nonBattleIAPCallbackQueue.Add (item);
            nonBattleIAPCallbackQueue.Sort ((x, y) => x.priority - y.priority);
        }
    }


    //returns true if a non-battle event happened
    public bool PopNonBattleQueue()
    {
        if (nonBattleCallbackQueue.Count > 0 && !RootUI.Instance.HasBlockingDialog() && !Session.Instance.Scenes.TravellingOrTransitioning)
        {
            var item = nonBattleCallbackQueue [0];

            nonBattleCallbackQueue.RemoveAt (0);
            nonBattleIAPCallbackQueue.Remove (item);

            item.action ();

            return true;
        }

        return false;
    }

    //returns true if a non-battle iap event happened
    public bool PopNonBattleIAPQueue()
    {
        // Unlike the main queue, this ignores blocking dialogs, so purchase callbacks can run
        // while a dialog is shown.
        if (nonBattleIAPCallbackQueue.Count > 0 && !Session.Instance.Scenes.TravellingOrTransitioning)
        {
            var item = nonBattleIAPCallbackQueue [0];

            nonBattleIAPCallbackQueue.RemoveAt (0);
            nonBattleCallbackQueue.Remove (item);

            item.action ();

            return true;
        }

        return false;
    }

    private class QueueItem
    {
        public Action action;
        public int priority;
    }

    readonly List<QueueItem> canvasCallbackQueue = new List<QueueItem> ();
    readonly List<QueueItem> nonBattleCallbackQueue = new List<QueueItem> ();
    readonly List<QueueItem> nonBattleIAPCallbackQueue = new List<QueueItem> ();
}
