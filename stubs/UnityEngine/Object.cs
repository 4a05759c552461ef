// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run; draws nothing.
// UnityEngine.Object: names, destruction (== null once destroyed, like Unity), Instantiate and the Find calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objName = "";
        internal bool destroyed, destroyPending;

        public virtual string name { get { return objName; } set { objName = value ?? ""; } }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override int GetHashCode() => id;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        /// <summary>Destroyed at the end of the frame (or after t seconds), as Unity does.</summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (IsNull(obj)) return;
            if (t > 0) EngineHost.ScheduleDestroy(obj, t);
            else if (!obj.destroyPending) { obj.destroyPending = true; EngineHost.ScheduleDestroy(obj, 0); }
        }
        /// <summary>
        /// The allowDestroyingAssets argument is ignored in this stub, so the object is destroyed
        /// at once whatever it holds. Unity refuses to destroy an asset unless that argument is
        /// true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { if (!IsNull(obj)) obj.DestroyNow(); }
        public static void DestroyObject(Object obj, float t = 0) => Destroy(obj, t);

        internal virtual void DestroyNow() { destroyed = true; }

        /// <summary>
        /// For a child object, this stub quietly marks the root of its hierarchy to be kept on
        /// load. Unity keeps only root GameObjects, or components on root GameObjects, and logs a
        /// warning for any other object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original) => Clone(original, null, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation, null);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, null, null, parent);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, null, null, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation, null);

        static Object Clone(Object original, Vector3? pos, Quaternion? rot, Transform parent)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                // An object outside any GameObject is copied shallowly here, so its arrays, lists
                // and other referenced objects stay shared with the original. Unity copies the
                // serialized data of such an object into the clone.
                Object copy = (Object)original.MemberwiseClone();
                copy.ResetIdentity(original.name + "(Clone)");
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = GameObjectCloner.Clone(go, map);
            clone.name = go.name + "(Clone)";
            Transform t = clone.transform;
            if (parent != null) t.AttachRaw(parent);
            else { t.position = go.transform.position; t.rotation = go.transform.rotation; }
            if (pos.HasValue) t.position = pos.Value;
            if (rot.HasValue) t.rotation = rot.Value;
            clone.Activate();
            return original is Component ? (Object)map[original] : clone;
        }

        void ResetIdentity(string newName)
        {
            typeof(Object).GetField(nameof(id), BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, ++nextId);
            objName = newName; destroyed = false; destroyPending = false;
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        /// <summary>Active scene objects only, as Unity.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in GameObject.All.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) found.Add(c);
            }
            return found.ToArray();
        }
    }

    /// <summary>Copies a GameObject hierarchy: components, their fields (references within the copied
    /// hierarchy remapped to the copies) and children.</summary>
    static class GameObjectCloner
    {
        internal static GameObject Clone(GameObject src, Dictionary<object, object> map)
        {
            var pairs = new List<(Component from, Component to)>();
            GameObject root = Shell(src, null, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            return root;
        }

        static GameObject Shell(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            GameObject go = new GameObject(src.name, true);
            go.tag = src.tag; go.layer = src.layer; go.activeSelfFlag = src.activeSelf; go.hideFlags = src.hideFlags;
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t.localPositionRaw = st.localPosition; t.localRotationRaw = st.localRotation; t.localScaleRaw = st.localScale;
            if (parent != null) t.AttachRaw(parent);
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachRaw(nc);
                map[c] = nc;
                pairs.Add((c, nc));
            }
            foreach (Transform child in st.children.ToArray()) Shell(child.gameObject, t, map, pairs);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            to.name = from.name;
            if (from is Behaviour fb) ((Behaviour)to).enabledFlag = fb.enabledFlag;
            CopyMembers(from, to, from.GetType(), map, 0);
        }

        /// <summary>Unity copies serialized fields only; the engine's own components keep all their state.</summary>
        internal static void CopyMembers(object from, object to, Type type, Dictionary<object, object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Namespace == "UnityEngine";
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engine || IsSerialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
            }
        }

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType);

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || (t.Namespace ?? "").StartsWith("System")) return false;
            return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            // A null field stays null in the copy here. Unity's serializer gives a null field of a
            // custom serializable class a new instance in the clone instead.
            if (v == null) return null;
            if (map.TryGetValue(v, out object m)) return m;
            Type t = v.GetType();
            if (v is Object || t.IsValueType || v is string || depth > 6) return v;
            if (v is Array arr && arr.Rank == 1)
            {
                Array copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) copy.Add(CopyValue(e, map, depth + 1));
                return copy;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System") && !(v is Delegate))
            {
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                CopyMembers(v, copy, t, map, depth + 1);
                return copy;
            }
            return v;
        }
    }
}
