// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run; draws nothing.
// GameObject, Component and Behaviour: component lists, activation, tags and layers, messages and lookups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true, keepOnLoad, asset;
        readonly Transform tr;
        string tagName = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] types) : this(name, true)
        {
            foreach (Type t in types) AddComponent(t);
        }
        internal GameObject(string name, bool raw)
        {
            this.name = name;
            tr = new Transform();
            AttachRaw(tr);
            All.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => tr;
        /// <summary>
        /// Any int is stored as the layer here; Unity accepts only 0 to 31 and logs an error for
        /// other values.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }
        /// <summary>
        /// Any string is kept as the tag here, and null becomes Untagged; Unity throws for a tag
        /// that is not defined in its tag manager.
        /// </summary>
        public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }
        public bool CompareTag(string t) => tagName == t;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => activeSelfFlag && !destroyed && (tr.parentT == null ? !asset : tr.parentT.gameObject.activeInHierarchy);
        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value || destroyed) return;
            activeSelfFlag = value;
            Activate();
        }
        public void SetActiveRecursively(bool value)
        {
            foreach (Transform t in tr.children.ToArray()) t.gameObject.SetActiveRecursively(value);
            SetActive(value);
        }

        /// <summary>Brings every MonoBehaviour of this hierarchy in line with its active state (Awake, OnEnable, OnDisable).</summary>
        internal void Activate()
        {
            foreach (Component c in components.ToArray()) c.Refresh();
            foreach (Transform t in tr.children.ToArray()) t.gameObject.Activate();
        }

        internal void AttachRaw(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) EngineHost.behaviours.Add(mb);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null && !req.IsAbstract) AddComponent(req);
            if (type == typeof(Transform)) return tr;
            // No DisallowMultipleComponent check is made here, so a second instance of such a type
            // is always added; Unity refuses it, logs an error and returns null.
            Component c = (Component)Activator.CreateInstance(type, true);
            Assets.InitSerialized(c);
            AttachRaw(c);
            c.Refresh();
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => InChildren(type, includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => InChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => InChildren(type, includeInactive).ToArray();
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }

        IEnumerable<Component> InChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeSelfFlag) yield break;
            foreach (Component c in components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            foreach (Transform t in tr.children.ToArray())
                foreach (Component c in t.gameObject.InChildren(type, includeInactive)) yield return c;
        }

        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public Component GetComponentInParent(Type type)
        {
            // Inactive objects on the way up are searched too; Unity's GetComponentInParent
            // without includeInactive only finds components on active objects.
            for (Transform t = tr; t != null; t = t.parentT)
            {
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (Transform t = tr; t != null; t = t.parentT)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) any |= mb.CallMessage(methodName, value, true);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            // Every object in the tree is messaged with DontRequireReceiver, and options is only
            // handed down, so no missing-receiver error is ever logged here; Unity logs one under
            // RequireReceiver when nothing in the tree answers.
            SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            foreach (Transform t in tr.children.ToArray()) t.gameObject.BroadcastMessage(methodName, parameter, options);
        }
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // options is ignored here and each object is messaged with DontRequireReceiver, so no
            // missing-receiver error is logged; Unity logs one under RequireReceiver when nothing
            // answers.
            for (Transform t = tr; t != null; t = t.parentT) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Finds an active object by name, or by path ("a/b/c") from a root.</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains('/'))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in All.ToArray())
                {
                    if (root.destroyed || root.tr.parentT != null || root.name != parts[0]) continue;
                    Transform t = parts.Length > 1 ? root.tr.Find(parts[1]) : root.tr;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return All.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => All.FirstOrDefault(g => !g.destroyed && g.tagName == tag && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => All.Where(g => !g.destroyed && g.tagName == tag && g.activeInHierarchy).ToArray();

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            // Every primitive gets a BoxCollider here, and no mesh is assigned. Unity gives a
            // sphere a SphereCollider, a capsule or cylinder a CapsuleCollider, a plane or quad a
            // MeshCollider, and assigns the matching built-in mesh.
            go.AddComponent<MeshFilter>(); go.AddComponent<MeshRenderer>(); go.AddComponent<BoxCollider>();
            return go;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform t in tr.children.ToArray()) t.gameObject.DestroyNow();
            foreach (Component c in components.ToArray()) c.Teardown();
            destroyed = true;
            tr.destroyed = true;
            tr.DetachRaw();
            All.Remove(this);
        }

        // Unity 4 shortcut properties.
        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        public Camera camera => GetComponent<Camera>();
        public Animation animation => GetComponent<Animation>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
    }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string t) => go.CompareTag(t);

        /// <summary>Called when activation may have changed; MonoBehaviour runs its messages here.</summary>
        internal virtual void Refresh() { }
        /// <summary>Called when the component or its object goes away.</summary>
        internal virtual void Teardown() { destroyed = true; }

        internal override void DestroyNow()
        {
            // Destroying a Transform is silently ignored here; Unity refuses too, but logs an
            // error.
            if (destroyed || this is Transform) return;
            Teardown();
            go?.components.Remove(this);
        }

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public Component GetComponent(string type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public Component[] GetComponents(Type type) => go.GetComponents(type);
        public void GetComponents<T>(List<T> results) => go.GetComponents(results);
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => go.GetComponentInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => go.GetComponentsInChildren(type, includeInactive);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => go.GetComponentsInChildren(includeInactive, results);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public Component GetComponentInParent(Type type) => go.GetComponentInParent(type);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => go.GetComponentsInParent<T>(includeInactive);

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.BroadcastMessage(methodName, parameter, options);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => go.BroadcastMessage(methodName, null, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessageUpwards(methodName, value, options);

        // Unity 4 shortcut properties.
        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        public Camera camera => GetComponent<Camera>();
        public Animation animation => GetComponent<Animation>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get { return enabledFlag; }
            set { if (enabledFlag == value) return; enabledFlag = value; Refresh(); }
        }
        public bool isActiveAndEnabled => enabledFlag && go != null && go.activeInHierarchy;
    }
}
