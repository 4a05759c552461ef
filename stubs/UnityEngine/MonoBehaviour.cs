// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run; draws nothing.
// MonoBehaviour: message methods found by reflection (any access level), Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        public bool useGUILayout { get; set; } = true;
        public static void print(object message) => Debug.Log(message);

        internal override void Refresh()
        {
            if (destroyed || go == null || EngineHost.building > 0) return;
            if (go.activeInHierarchy && !awoken)
            {
                awoken = true;
                Message("Awake");
                if (destroyed) return;
            }
            bool active = go.activeInHierarchy;
            bool want = active && awoken && enabledFlag;
            if (want != live)
            {
                live = want;
                Message(want ? "OnEnable" : "OnDisable");
            }
            if (!active && awoken) StopAllCoroutines();
        }

        internal override void Teardown()
        {
            if (destroyed) return;
            if (live) { live = false; Message("OnDisable"); }
            if (awoken) Message("OnDestroy");
            StopAllCoroutines();
            CancelInvoke();
            destroyed = true;
            EngineHost.behaviours.Remove(this);
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo[]> messageCache = new Dictionary<(Type, string), MethodInfo[]>();
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo[] FindMethods(Type type, string name)
        {
            if (messageCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Any))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
                        list.Add(m);
            return messageCache[(type, name)] = list.ToArray();
        }

        internal bool HasMessage(string name) => FindMethods(GetType(), name).Length > 0;

        /// <summary>Calls a message method if the script has one; exceptions are logged as Unity does.</summary>
        internal bool Message(string name, object arg = null, bool hasArg = false) => CallMessage(name, arg, hasArg);

        internal bool CallMessage(string name, object arg, bool hasArg)
        {
            MethodInfo[] ms = FindMethods(GetType(), name);
            if (ms.Length == 0) return false;
            MethodInfo pick = null;
            foreach (MethodInfo m in ms)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && hasArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { pick = m; break; }
                if (ps.Length == 0 && pick == null) pick = m;
            }
            if (pick == null) return false;
            try
            {
                object r = pick.Invoke(this, pick.GetParameters().Length == 1 ? new[] { arg } : null);
                if (r is IEnumerator e) StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, this); }
            return true;
        }

        // ---- Invoke ----
        public void Invoke(string methodName, float time) => EngineHost.invokes.Add(new EngineHost.PendingInvoke { owner = this, method = methodName, due = Time.time + time, rate = -1 });
        /// <summary>
        /// A negative repeatRate is accepted here without any check, unlike Unity, which throws an
        /// exception for it.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.invokes.Add(new EngineHost.PendingInvoke { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
        public void CancelInvoke() => EngineHost.invokes.RemoveAll(i => i.owner == (object)this);
        public void CancelInvoke(string methodName) => EngineHost.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);
        public bool IsInvoking() => EngineHost.invokes.Exists(i => i.owner == (object)this);
        public bool IsInvoking(string methodName) => EngineHost.invokes.Exists(i => i.owner == (object)this && i.method == methodName);

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);
        public Coroutine StartCoroutine_Auto(IEnumerator routine) => Begin(routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            foreach (MethodInfo m in FindMethods(GetType(), methodName))
            {
                if (!typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) continue;
                object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
                return Begin((IEnumerator)m.Invoke(this, args), methodName);
            }
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (go == null || !go.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine, methodName);
            EngineHost.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in EngineHost.coroutines) if (c.owner == this && c.root == routine) c.done = true; }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.done = true; }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in EngineHost.coroutines) if (c.owner == this && c.methodName == methodName) c.done = true; }
        public void StopAllCoroutines() { foreach (Coroutine c in EngineHost.coroutines) if (c.owner == this) c.done = true; }
    }
}
