using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace com.torvinex.wolf.commands
{
    /// <summary>
    /// Base of every game-service command. When the command is queued, Execute applies its change
    /// to the local state at once and fills the request; the response comes back later through
    /// HandleResponse. With mocked comms the change is applied and nothing is sent. The
    /// Execute(result) and Execute(onResponse, onOffline) forms also wait for the answer.
    /// </summary>
    public abstract class WolfServiceCommand
    {
        private static int nextId = 1;
        private static Dictionary<FieldInfo, ReqRepType> requestFields;

        private Action<WolfServiceResp> onResponse;
        private Action onOffline;

        /// <summary>The request built when the command was queued; null before.</summary>
        internal WolfServiceReq Request { get; private set; }

        /// <summary>An RPC is flushed as soon as it is queued instead of waiting for the flush interval.</summary>
        internal virtual bool isRPC
        {
            get { return false; }
        }

        /// <summary>True while someone waits on this command's response (one of the Execute forms).</summary>
        internal bool HasWaiter
        {
            get { return onResponse != null || onOffline != null; }
        }

        public ReqRepType type
        {
            get { return Request != null ? Request.type : ReqRepType.Unknown; }
        }

        /// <summary>Applies the command's change locally and fills the request body.</summary>
        protected abstract void Execute(WolfServiceReq req);

        /// <summary>Builds the request once: a fresh id, the body from Execute, and the type if Execute left it unset.</summary>
        internal WolfServiceReq Build()
        {
            if (Request == null)
            {
                var req = new WolfServiceReq();
                req.id = nextId++;
                Execute(req);
                if (req.type == ReqRepType.Unknown)
                {
                    req.type = InferType(req);
                }
                Request = req;
            }
            return Request;
        }

        /// <summary>The type named by the request body that is set (ReqPoll: Poll).</summary>
        private static ReqRepType InferType(WolfServiceReq req)
        {
            if (requestFields == null)
            {
                var fields = new Dictionary<FieldInfo, ReqRepType>();
                foreach (var field in typeof(WolfServiceReq).GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    ReqRepType value;
                    string name = field.FieldType.Name;
                    if (name.StartsWith("Req") && Enum.TryParse(name.Substring(3), out value))
                    {
                        fields[field] = value;
                    }
                }
                requestFields = fields;
            }
            foreach (var pair in requestFields)
            {
                if (pair.Key.GetValue(req) != null)
                {
                    return pair.Value;
                }
            }
            return ReqRepType.Unknown;
        }

        /// <summary>The server's answer to this command; passes it on to whoever waits for it.</summary>
        internal virtual void HandleResponse(WolfServiceResp resp)
        {
            var callback = onResponse;
            onResponse = null;
            onOffline = null;
            if (callback != null)
            {
                callback(resp);
            }
        }

        /// <summary>The command was dropped unsent (mocked comms, disconnect or purge).</summary>
        internal virtual void HandleOffline()
        {
            var callback = onOffline;
            onResponse = null;
            onOffline = null;
            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>Sends the command (bringing the network up if needed) and calls back with the answer or offline.</summary>
        public void Execute(Action<WolfServiceResp> onResponse, Action onOffline)
        {
            this.onResponse = onResponse ?? (resp => { });
            this.onOffline = onOffline ?? (() => { });
            if (!Session.HasInstance || Session.Instance.Network == null)
            {
                Build();
                HandleOffline();
                return;
            }
            Session.Instance.Network.Execute(this);
        }

        /// <summary>Coroutine form of Execute: ends once result is Finished.</summary>
        public IEnumerator Execute(WolfServiceResult result)
        {
            Execute(resp =>
            {
                result.Response = resp;
                result.Finished = true;
            },
            () =>
            {
                result.Offline = true;
                result.Finished = true;
            });

            while (!result.Finished)
            {
                yield return null;
            }
        }
    }
}
