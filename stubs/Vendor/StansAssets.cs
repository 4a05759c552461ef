// Stand-in for Stan's Assets plugins (SA.Foundation.Events, SA.Android.App): plain replacement; the
// events are C# event holders that invoke their listeners. Nothing native is called.
using System;
using System.Collections.Generic;

namespace SA.Foundation.Events
{
    public class SA_Event
    {
        private readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action listener) { listeners.Add(listener); }
        public void RemoveListener(Action listener) { listeners.Remove(listener); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    public class SA_Event<T>
    {
        private readonly List<Action<T>> listeners = new List<Action<T>>();

        public void AddListener(Action<T> listener) { listeners.Add(listener); }
        public void RemoveListener(Action<T> listener) { listeners.Remove(listener); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T value) { foreach (var l in listeners.ToArray()) l(value); }
    }
}

namespace SA.Android.App
{
    /// <summary>The game names this namespace only; this marks it.</summary>
    internal static class Namespace
    {
    }
}
