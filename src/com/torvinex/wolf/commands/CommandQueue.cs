using System.Collections.Generic;
using System.Text;

namespace com.torvinex.wolf.commands
{
    /// <summary>
    /// Commands waiting to be sent, in order, and those sent but not yet answered. A command's
    /// request is built (and its local change applied) when it is queued.
    /// </summary>
    public class CommandQueue
    {
        private readonly List<WolfServiceCommand> waiting = new List<WolfServiceCommand>();
        private readonly List<WolfServiceCommand> sent = new List<WolfServiceCommand>();

        /// <summary>Commands not yet sent.</summary>
        public int Count
        {
            get { return waiting.Count; }
        }

        public void Enqueue(WolfServiceCommand command)
        {
            command.Build();
            if (DeviceSettings.MockedComms)
            {
                // Offline play: the change is applied, nothing goes out.
                command.HandleOffline();
                return;
            }
            waiting.Add(command);
        }

        public bool ContainsRPC()
        {
            foreach (var command in waiting)
            {
                if (command.isRPC) return true;
            }
            return false;
        }

        /// <summary>Moves up to max waiting commands, oldest first, to the sent list and returns their requests.</summary>
        public List<WolfServiceReq> CreateBatch(int max)
        {
            int count = System.Math.Min(System.Math.Max(max, 1), waiting.Count);
            var batch = new List<WolfServiceReq>(count);
            for (int i = 0; i < count; i++)
            {
                batch.Add(waiting[i].Request);
                sent.Add(waiting[i]);
            }
            waiting.RemoveRange(0, count);
            return batch;
        }

        /// <summary>Takes the sent command whose request has this id off the queue; null if none.</summary>
        public WolfServiceCommand Confirmed(int id)
        {
            for (int i = 0; i < sent.Count; i++)
            {
                if (sent[i].Request.id == id)
                {
                    var command = sent[i];
                    sent.RemoveAt(i);
                    return command;
                }
            }
            return null;
        }

        /// <summary>
        /// The connection dropped, so nothing sent will be answered. Commands someone waits on end
        /// offline; the others go back to the front of the queue to be sent again.
        /// </summary>
        public void HandleDisconnect()
        {
            var ended = new List<WolfServiceCommand>();
            var resend = new List<WolfServiceCommand>();
            foreach (var command in sent)
            {
                (command.HasWaiter ? ended : resend).Add(command);
            }
            sent.Clear();
            waiting.RemoveAll(command =>
            {
                if (!command.HasWaiter) return false;
                ended.Add(command);
                return true;
            });
            waiting.InsertRange(0, resend);
            foreach (var command in ended)
            {
                command.HandleOffline();
            }
        }

        /// <summary>Drops every command; those someone waits on end offline.</summary>
        public void Clear()
        {
            var all = new List<WolfServiceCommand>(sent);
            all.AddRange(waiting);
            sent.Clear();
            waiting.Clear();
            foreach (var command in all)
            {
                command.HandleOffline();
            }
        }

        /// <summary>The waiting commands' types, for error logs.</summary>
        public string GetForLog()
        {
            var log = new StringBuilder();
            foreach (var command in waiting)
            {
                if (log.Length > 0) log.Append(',');
                log.Append(command.type);
            }
            return log.ToString();
        }
    }
}
