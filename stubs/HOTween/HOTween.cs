// Stand-in for HOTween (Holoville.HOTween): plain replacement of the tween engine the game calls.
// A tween moves the named fields/properties of its target (by reflection) from their start to
// their end value over its duration as frames pass, driven by a hidden DontDestroyOnLoad object.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    public static class TweenDelegate
    {
        public delegate void TweenCallback();
        public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
    }

    /// <summary>Base of tweeners and sequences.</summary>
    public abstract class ABSTweenComponent
    {
        internal bool killed, playing = true, started;
        internal float elapsed;

        public bool isComplete { get; internal set; }
        public bool isPaused => !playing;

        public void Play() { playing = true; }
        public void Pause() { playing = false; }

        public void Kill()
        {
            killed = true;
            HOTween.running.Remove(this);
        }

        /// <summary>Advances by dt; returns the time left over once complete (or -1 while running).</summary>
        internal abstract float Advance(float dt);
        internal abstract bool Targets(object target);
    }
}

namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear,
        EaseInSine, EaseOutSine, EaseInOutSine,
        EaseInQuad, EaseOutQuad, EaseInOutQuad,
        EaseInCubic, EaseOutCubic, EaseInOutCubic,
        EaseInQuart, EaseOutQuart, EaseInOutQuart,
        EaseInQuint, EaseOutQuint, EaseInOutQuint,
        EaseInExpo, EaseOutExpo, EaseInOutExpo,
        EaseInCirc, EaseOutCirc, EaseInOutCirc,
        EaseInElastic, EaseOutElastic, EaseInOutElastic,
        EaseInBack, EaseOutBack, EaseInOutBack,
        EaseInBounce, EaseOutBounce, EaseInOutBounce,
    }

    public class TweenEvent
    {
        public readonly ABSTweenComponent tween;
        public readonly object[] parms;
        internal TweenEvent(ABSTweenComponent tween, object[] parms) { this.tween = tween; this.parms = parms; }
    }

    /// <summary>Settings of one tween: the properties to move and the ease, delay and callbacks.</summary>
    public class TweenParms
    {
        internal readonly List<(string name, object value, bool relative)> props = new List<(string, object, bool)>();
        internal EaseType ease = EaseType.EaseOutQuad;
        internal float delay;
        internal Action<ABSTweenComponent> onStart, onUpdate, onComplete;

        public TweenParms Prop(string p_propName, object p_endVal) { return Prop(p_propName, p_endVal, false); }
        public TweenParms Prop(string p_propName, object p_endVal, bool p_isRelative)
        {
            props.Add((p_propName, p_endVal, p_isRelative));
            return this;
        }

        /// <summary>Clears the properties set before and sets this one.</summary>
        public TweenParms NewProp(string p_propName, object p_endVal) { return NewProp(p_propName, p_endVal, false); }
        public TweenParms NewProp(string p_propName, object p_endVal, bool p_isRelative)
        {
            props.Clear();
            return Prop(p_propName, p_endVal, p_isRelative);
        }

        public TweenParms Ease(EaseType p_easeType) { ease = p_easeType; return this; }
        public TweenParms Delay(float p_delay) { delay = p_delay; return this; }

        public TweenParms OnStart(TweenDelegate.TweenCallback f) { onStart = t => f(); return this; }
        public TweenParms OnUpdate(TweenDelegate.TweenCallback f) { onUpdate = t => f(); return this; }
        public TweenParms OnComplete(TweenDelegate.TweenCallback f) { onComplete = t => f(); return this; }
    }

    /// <summary>The callbacks taking a TweenEvent. As extensions they are only tried when the plain
    /// callback does not fit, so "delegate { }" picks the plain one instead of being ambiguous.</summary>
    public static class TweenParmsCallbacks
    {
        public static TweenParms OnStart(this TweenParms parms, TweenDelegate.TweenCallbackWParms f, params object[] p) { parms.onStart = t => f(new TweenEvent(t, p)); return parms; }
        public static TweenParms OnUpdate(this TweenParms parms, TweenDelegate.TweenCallbackWParms f, params object[] p) { parms.onUpdate = t => f(new TweenEvent(t, p)); return parms; }
        public static TweenParms OnComplete(this TweenParms parms, TweenDelegate.TweenCallbackWParms f, params object[] p) { parms.onComplete = t => f(new TweenEvent(t, p)); return parms; }
    }

    /// <summary>One tween of one target.</summary>
    public class Tweener : ABSTweenComponent
    {
        private readonly object target;
        private readonly float duration;
        private readonly TweenParms parms;
        private readonly List<(MemberInfo member, Type type, object start, object end)> values = new List<(MemberInfo, Type, object, object)>();

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            this.duration = duration;
            this.parms = parms;
        }

        internal override bool Targets(object t) { return ReferenceEquals(target, t); }

        internal override float Advance(float dt)
        {
            if (target is UnityEngine.Object uo && !uo)
            {
                killed = true;
                return 0;
            }
            elapsed += dt;
            if (elapsed < parms.delay)
            {
                return -1;
            }
            if (!started)
            {
                started = true;
                Capture();
                parms.onStart?.Invoke(this);
            }
            float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - parms.delay) / duration);
            float e = t >= 1 ? 1 : Easing.Apply(parms.ease, t);
            foreach (var v in values)
            {
                Set(v.member, Lerp.Value(v.start, v.end, e, v.type));
            }
            parms.onUpdate?.Invoke(this);
            if (t < 1)
            {
                return -1;
            }
            isComplete = true;
            parms.onComplete?.Invoke(this);
            return elapsed - parms.delay - duration;
        }

        private void Capture()
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (var p in parms.props)
            {
                MemberInfo m = null;
                for (Type t = target.GetType(); t != null && m == null; t = t.BaseType)
                {
                    m = (MemberInfo)t.GetProperty(p.name, flags) ?? t.GetField(p.name, flags);
                }
                if (m == null)
                {
                    Debug.LogWarning("HOTween: " + target.GetType().Name + " has no property " + p.name);
                    continue;
                }
                Type mt = m is PropertyInfo pi ? pi.PropertyType : ((FieldInfo)m).FieldType;
                object start = m is PropertyInfo pg ? pg.GetValue(target) : ((FieldInfo)m).GetValue(target);
                object end = Lerp.Convert(p.value, mt);
                values.Add((m, mt, start, p.relative ? Lerp.Add(start, end, mt) : end));
            }
        }

        private void Set(MemberInfo m, object value)
        {
            if (m is PropertyInfo p)
            {
                p.SetValue(target, value);
            }
            else
            {
                ((FieldInfo)m).SetValue(target, value);
            }
        }
    }

    /// <summary>Tweens played one after another once Play is called.</summary>
    public class Sequence : ABSTweenComponent
    {
        private readonly List<ABSTweenComponent> items = new List<ABSTweenComponent>();
        private int index;

        public Sequence()
        {
            playing = false;
            HOTween.Add(this);
        }

        /// <summary>Takes the tween out of the running ones and plays it after the ones appended before.</summary>
        public float Append(ABSTweenComponent p_twMember)
        {
            HOTween.running.Remove(p_twMember);
            items.Add(p_twMember);
            // This stub always returns 0 here, whereas HOTween's Sequence.Append returns the
            // sequence's total duration after the tween is appended.
            return 0;
        }

        internal override bool Targets(object target) { return items.Exists(i => i.Targets(target)); }

        internal override float Advance(float dt)
        {
            while (index < items.Count)
            {
                var item = items[index];
                float left = item.killed ? dt : item.Advance(dt);
                if (left < 0)
                {
                    return -1;
                }
                dt = left;
                index++;
            }
            isComplete = true;
            return dt;
        }
    }

    public static class HOTween
    {
        internal static readonly List<ABSTweenComponent> running = new List<ABSTweenComponent>();
        private static GameObject driver;

        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            var tweener = new Tweener(p_target, p_duration, p_parms ?? new TweenParms());
            Add(tweener);
            return tweener;
        }

        public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal)
        {
            return To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal));
        }

        public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal, bool p_isRelative)
        {
            return To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal, p_isRelative));
        }

        public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal, bool p_isRelative, EaseType p_easeType, float p_delay)
        {
            return To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal, p_isRelative).Ease(p_easeType).Delay(p_delay));
        }

        /// <summary>Kills every tween; returns how many.</summary>
        public static int Kill()
        {
            int n = running.Count;
            foreach (var t in running.ToArray())
            {
                t.Kill();
            }
            return n;
        }

        /// <summary>Kills the tweens (and sequences holding tweens) of the target.</summary>
        public static int Kill(object p_target)
        {
            var found = running.FindAll(t => t.Targets(p_target));
            foreach (var t in found)
            {
                t.Kill();
            }
            return found.Count;
        }

        public static bool IsTweening(object p_target)
        {
            return running.Exists(t => t.playing && !t.isComplete && t.Targets(p_target));
        }

        internal static void Add(ABSTweenComponent tween)
        {
            running.Add(tween);
            if (!driver)
            {
                driver = new GameObject("HOTween");
                driver.hideFlags = HideFlags.HideAndDontSave;
                driver.AddComponent<HOTweenDriver>();
                UnityEngine.Object.DontDestroyOnLoad(driver);
            }
        }

        /// <summary>Moves all playing tweens on by dt seconds.</summary>
        internal static void Step(float dt)
        {
            foreach (var t in running.ToArray())
            {
                if (t.killed || !t.playing)
                {
                    continue;
                }
                if (t.Advance(dt) >= 0 || t.killed)
                {
                    running.Remove(t);
                }
            }
        }
    }

    internal class HOTweenDriver : MonoBehaviour
    {
        private void Update()
        {
            HOTween.Step(Time.deltaTime);
        }
    }

    internal static class Easing
    {
        public static float Apply(EaseType ease, float t)
        {
            if (ease == EaseType.Linear)
            {
                return t;
            }
            int family = ((int)ease - 1) / 3, mode = ((int)ease - 1) % 3;
            switch (mode)
            {
                case 0: return In(family, t);
                case 1: return 1 - In(family, 1 - t);
                default: return t < 0.5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
            }
        }

        private static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case 1: return t * t;
                case 2: return t * t * t;
                case 3: return t * t * t * t;
                case 4: return t * t * t * t * t;
                case 5: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                case 6: return 1 - (float)Math.Sqrt(1 - t * t);
                case 7: return t <= 0 || t >= 1 ? t : -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * 2 * Math.PI / 0.3));
                case 8: return t * t * (2.70158f * t - 1.70158f);
                default: return 1 - BounceOut(1 - t);
            }
        }

        private static float BounceOut(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
            if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
            return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
        }
    }

    /// <summary>Interpolates numbers, and structs (Vector3, Color, ...) field by field.</summary>
    internal static class Lerp
    {
        private static bool Numeric(Type t) { return t.IsPrimitive && t != typeof(bool) && t != typeof(char) || t == typeof(decimal); }

        public static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            return Numeric(type) ? System.Convert.ChangeType(value, type) : value;
        }

        public static object Value(object a, object b, float t, Type type)
        {
            if (Numeric(type))
            {
                double d = System.Convert.ToDouble(a) + (System.Convert.ToDouble(b) - System.Convert.ToDouble(a)) * t;
                return System.Convert.ChangeType(type == typeof(float) || type == typeof(double) || type == typeof(decimal) ? d : Math.Round(d), type);
            }
            return Fields(a, b, type, (x, y) => x + (y - x) * t, t < 1 ? a : b);
        }

        public static object Add(object a, object b, Type type)
        {
            if (Numeric(type))
            {
                return System.Convert.ChangeType(System.Convert.ToDouble(a) + System.Convert.ToDouble(b), type);
            }
            return Fields(a, b, type, (x, y) => x + y, b);
        }

        private static object Fields(object a, object b, Type type, Func<double, double, double> f, object fallback)
        {
            if (!type.IsValueType || a == null || b == null)
            {
                return fallback;
            }
            object result = Activator.CreateInstance(type);
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                object x = field.GetValue(a), y = field.GetValue(b);
                field.SetValue(result, Numeric(field.FieldType)
                    ? System.Convert.ChangeType(f(System.Convert.ToDouble(x), System.Convert.ToDouble(y)), field.FieldType)
                    : field.GetValue(fallback));
            }
            return result;
        }
    }
}
