// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run; draws nothing.
// Legacy Animation, curves, particles and audio clips: they keep their values and play on the game clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers, BasedOnClipBounds, BasedOnUserBounds }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }
    }

    public class AnimationState
    {
        internal float startTime;
        internal bool playing;
        internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }
        public AnimationClip clip { get; }
        public string name { get; }
        public float speed { get; set; } = 1f;
        public float normalizedSpeed { get { return length > 0 ? speed / length : speed; } set { speed = value * length; } }
        public WrapMode wrapMode { get; set; }
        public float length => clip != null ? clip.length : 0;
        public bool enabled { get { return playing; } set { playing = value; } }
        public float time { get { return playing ? (Time.time - startTime) * speed : 0; } set { startTime = Time.time - (speed != 0 ? value / speed : 0); } }
        public float normalizedTime { get { return length > 0 ? time / length : 1; } set { time = value * length; } }
        internal bool Running => playing && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || speed == 0 || time < length);
    }

    /// <summary>Legacy animation: a clip "plays" for its length on the game clock; nothing moves.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        AnimationClip defaultClip;
        public AnimationClip clip { get { return defaultClip; } set { defaultClip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); } }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public AnimationCullingType cullingType { get; set; }
        public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
        public bool isPlaying => states.Any(s => s.Running);
        public bool IsPlaying(string name) => this[name]?.Running ?? false;
        public int GetClipCount() => states.Count;
        public AnimationClip GetClip(string name) => this[name]?.clip;
        public void AddClip(AnimationClip c, string name)
        {
            states.RemoveAll(s => s.name == name);
            states.Add(new AnimationState(c, name) { wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode });
        }
        public bool Play() => defaultClip != null && Play(defaultClip.name);
        public bool Play(PlayMode mode) => Play();
        public bool Play(string name, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState s = this[name];
            if (s == null) return false;
            // Unlike Unity, where StopSameLayer stops only states on the same layer, this stub
            // ignores the mode and stops every other state.
            foreach (AnimationState o in states) o.playing = false;
            s.playing = true; s.startTime = Time.time;
            return true;
        }
        /// <summary>
        /// This stub ignores fadeLength and switches at once, while Unity blends the states over
        /// fadeLength seconds.
        /// </summary>
        public void CrossFade(string name, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) => Play(name, mode);
        public void Stop() { foreach (AnimationState s in states) s.playing = false; }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.playing = false; }
        public void Rewind() { foreach (AnimationState s in states) s.startTime = Time.time; }
        /// <summary>
        /// This stub writes nothing, while Unity applies the current state of the animation to the
        /// object here.
        /// </summary>
        public void Sample() { }
        public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) : this(time, value, 0, 0) { }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }
        public int length => keys.Length;
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
        {
            float s = t1 != t0 ? (v1 - v0) / (t1 - t0) : 0;
            return new AnimationCurve(new Keyframe(t0, v0, 0, s), new Keyframe(t1, v1, s, 0));
        }
        public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));

        /// <summary>Cubic Hermite between keys, clamped outside them.</summary>
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            Keyframe last = keys[keys.Length - 1];
            if (t >= last.time) return last.value;
            int i = 0;
            while (keys[i + 1].time < t) i++;
            Keyframe a = keys[i], b = keys[i + 1];
            float dt = b.time - a.time, u = (t - a.time) / dt, u2 = u * u, u3 = u2 * u;
            return (2 * u3 - 3 * u2 + 1) * a.value + (u3 - 2 * u2 + u) * dt * a.outTangent + (-2 * u3 + 3 * u2) * b.value + (u3 - u2) * dt * b.inTangent;
        }
    }

    /// <summary>Emits nothing; play state and settings are kept.</summary>
    public class ParticleSystem : Component
    {
        float startedAt = -1, pausedAt = -1;
        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public bool enableEmission { get; set; } = true;
        public float playbackSpeed { get; set; } = 1f;
        public int particleCount => 0;
        public float time
        {
            get { return startedAt < 0 ? 0 : ((pausedAt >= 0 ? pausedAt : Time.time) - startedAt) * playbackSpeed; }
            set { startedAt = Time.time - value; }
        }
        public bool isPaused => pausedAt >= 0;
        public bool isPlaying => startedAt >= 0 && !isPaused && (loop || time < duration);
        public bool isStopped => startedAt < 0;
        public void Play(bool withChildren = true)
        {
            if (pausedAt >= 0) { startedAt += Time.time - pausedAt; pausedAt = -1; } else startedAt = Time.time;
            if (withChildren) foreach (ParticleSystem p in Children()) p.Play(false);
        }
        public void Pause(bool withChildren = true)
        {
            if (startedAt >= 0 && pausedAt < 0) pausedAt = Time.time;
            if (withChildren) foreach (ParticleSystem p in Children()) p.Pause(false);
        }
        public void Stop(bool withChildren = true)
        {
            startedAt = pausedAt = -1;
            if (withChildren) foreach (ParticleSystem p in Children()) p.Stop(false);
        }
        /// <summary>
        /// This stub's empty body only matches Unity because the stub never emits; particleCount
        /// stays 0 either way.
        /// </summary>
        public void Clear(bool withChildren = true) { }
        IEnumerable<ParticleSystem> Children() => GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this);
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class Avatar : Object { }
    public struct AnimationInfo
    {
        public AnimationClip clip => null;
        public float weight => 0;
    }
}
