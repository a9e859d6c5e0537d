// Stand-in for the Unity engine (UnityEngine): legacy Animation, AnimationState, AnimationClip, AnimationEvent, AnimationCurve, WrapMode.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimationBlendMode { Blend = 0, Additive = 1 }

    /// <summary>A silent clip: length 1 s unless set (frameRate 30).</summary>
    public class AnimationClip : Object
    {
        List<AnimationEvent> m_Events = new List<AnimationEvent>();
        public AnimationClip() { }
        /// <summary>
        /// length is settable here and starts at 1 s, whereas in Unity it is read-only and comes
        /// from the clip's own curves.
        /// </summary>
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
        public bool isLooping => wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong;
        public AnimationEvent[] events { get => m_Events.ToArray(); set => m_Events = new List<AnimationEvent>(value ?? new AnimationEvent[0]); }
        public void AddEvent(AnimationEvent evt) { if (evt != null) m_Events.Add(evt); }
    }

    public class AnimationEvent
    {
        public string functionName { get; set; } = "";
        public string stringParameter { get; set; } = "";
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
        public float time { get; set; }
        public SendMessageOptions messageOptions { get; set; }
        public AnimationState animationState { get; internal set; }
    }

    /// <summary>One clip's playing state inside an Animation.</summary>
    public class AnimationState
    {
        internal Animation m_Owner;
        internal bool m_Enabled;
        internal float m_Time;
        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; } = 1f;
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationBlendMode blendMode { get; set; }

        public bool enabled { get { m_Owner?.Advance(); return m_Enabled; } set { m_Owner?.Advance(); m_Enabled = value; } }
        public float time { get { m_Owner?.Advance(); return m_Time; } set { m_Owner?.Advance(); m_Time = value; } }
        public float length => clip != null ? clip.length : 1f;
        public float normalizedTime { get => length > 0f ? time / length : 0f; set => time = value * length; }
        public float normalizedSpeed { get => length > 0f ? speed / length : 0f; set => speed = value * length; }

        internal AnimationState CopyFor(Animation owner) => new AnimationState
        {
            m_Owner = owner, m_Enabled = m_Enabled, m_Time = m_Time, name = name, clip = clip, speed = speed,
            weight = weight, layer = layer, wrapMode = wrapMode, blendMode = blendMode
        };
    }

    /// <summary>Legacy animation. A state plays from its time (time isn't rewound by Play) at its speed on
    /// the scaled game clock; Once/Default clips stop at their end (time back to 0) and start the next queued
    /// one, Loop/PingPong/ClampForever keep playing. Asking for a state by an unknown name makes one with a
    /// 1 s clip of that name; clip, if not set, is a 1 s clip named "Take 001". Events from the prefab stand-in
    /// (AddStateEvent) are queued when their state starts and sent to the object's components by name in the
    /// Animation's next Update (the frame loop's Update pass). With playAutomatically and a clip set, it plays
    /// that clip whenever it becomes enabled; it stops every state when it is disabled.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        AnimationClip m_Clip;
        Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        List<string> m_Order = new List<string>();
        List<string> m_Queue = new List<string>();
        List<(string State, string Method)> m_Events = new List<(string, string)>();
        List<string> m_Pending = new List<string>();
        float m_Mark;

        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }

        public AnimationClip clip
        {
            // With no clip set, this getter makes and registers a 1 s clip named "Take 001",
            // whereas Unity's Animation.clip returns null.
            get { if (m_Clip == null) { m_Clip = new AnimationClip { name = "Take 001" }; Add(m_Clip, m_Clip.name); } return m_Clip; }
            set { m_Clip = value; if (value != null) Add(value, value.name); }
        }

        // The states of this component (an Instantiate copy shares the original's at first: it takes copies).
        Dictionary<string, AnimationState> States
        {
            get
            {
                foreach (var s in m_States.Values)
                    if (!ReferenceEquals(s.m_Owner, this))
                    {
                        var copy = new Dictionary<string, AnimationState>();
                        foreach (var kv in m_States) copy[kv.Key] = kv.Value.CopyFor(this);
                        m_States = copy;
                        break;
                    }
                return m_States;
            }
        }

        AnimationState Add(AnimationClip c, string name)
        {
            var st = States;
            if (!st.TryGetValue(name, out var s))
            {
                s = new AnimationState { m_Owner = this, name = name };
                st[name] = s;
                m_Order.Add(name);
            }
            s.clip = c;
            return s;
        }
        AnimationState Get(string name)
        {
            if (name == null) return null;
            if (States.TryGetValue(name, out var s)) return s;
            // An unknown name makes a new state with a 1 s clip of that name, so the indexer, Play
            // and PlayQueued never fail on a missing clip; in Unity the indexer returns null and
            // Play returns false.
            return Add(new AnimationClip { name = name }, name);
        }

        public AnimationState this[string name] => Get(name);
        public int GetClipCount() => States.Count;
        public AnimationClip GetClip(string name) => States.TryGetValue(name, out var s) ? s.clip : null;
        public void AddClip(AnimationClip clip, string newName) { if (clip != null) Add(clip, newName); }
        /// <summary>
        /// firstFrame, lastFrame and addLoopFrame are ignored, so the whole clip is added; Unity
        /// adds only that range of frames.
        /// </summary>
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) => AddClip(clip, newName);
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame) => AddClip(clip, newName);
        public void RemoveClip(string clipName) { if (States.Remove(clipName)) m_Order.Remove(clipName); }
        public void RemoveClip(AnimationClip clip)
        {
            foreach (var kv in new List<KeyValuePair<string, AnimationState>>(States))
                if (ReferenceEquals(kv.Value.clip, clip)) RemoveClip(kv.Key);
        }
        public IEnumerator GetEnumerator()
        {
            var list = new List<AnimationState>();
            foreach (var n in m_Order) if (States.TryGetValue(n, out var s)) list.Add(s);
            return list.GetEnumerator();
        }

        // ---- the clock ----
        WrapMode ModeOf(AnimationState s)
        {
            var w = s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip != null && s.clip.wrapMode != WrapMode.Default ? s.clip.wrapMode : wrapMode;
            return w == WrapMode.Default ? WrapMode.Once : w;
        }

        internal void Advance()
        {
            float now = Time.time, dt = now - m_Mark;
            m_Mark = now;
            if (dt <= 0f || !enabled || gameObject == null || !gameObject.activeInHierarchy) return;
            foreach (var s in new List<AnimationState>(States.Values))
            {
                if (!s.m_Enabled) continue;
                // Only time moves here; no curve is applied to the object, and events added to a
                // clip with AddEvent are never sent, while Unity calls them as playback passes
                // their time.
                s.m_Time += dt * s.speed;
                if (ModeOf(s) != WrapMode.Once) { if (ModeOf(s) == WrapMode.ClampForever) s.m_Time = Mathf.Clamp(s.m_Time, 0f, s.length); continue; }
                bool ended = s.speed >= 0f ? s.m_Time >= s.length : s.m_Time <= 0f;
                if (!ended) continue;
                float over = s.speed >= 0f ? s.m_Time - s.length : -s.m_Time;
                s.m_Enabled = false;
                s.m_Time = 0f;
                if (m_Queue.Count > 0)
                {
                    string next = m_Queue[0];
                    m_Queue.RemoveAt(0);
                    var n = Get(next);
                    n.m_Time = Math.Max(0f, over) * n.speed;
                    StartState(n);
                }
            }
        }

        void StartState(AnimationState s)
        {
            s.m_Enabled = true;
            foreach (var e in m_Events) if (e.State == s.name) m_Pending.Add(e.Method);
        }

        /// <summary>Stand-in control (the prefab loader's `event` line): send method when state starts playing.</summary>
        internal void AddStateEvent(string state, string method) => m_Events.Add((state, method));

        // Sent by the frame loop's Update pass: advances the clips and delivers the events of states that started.
        void Update()
        {
            Advance();
            Animator.SendPending(this, m_Pending);
        }

        void OnEnable() { m_Mark = Time.time; if (playAutomatically && m_Clip != null) Play(); }

        // As in Unity, an object going inactive stops its animations: a Play when it is back starts the state again.
        void OnDisable() => Stop();

        // ---- playing ----
        public bool isPlaying
        {
            get { Advance(); foreach (var s in States.Values) if (s.m_Enabled) return true; return false; }
        }
        public bool IsPlaying(string name) { Advance(); return name != null && States.TryGetValue(name, out var s) && s.m_Enabled; }

        public bool Play() => Play(PlayMode.StopSameLayer);
        public bool Play(PlayMode mode) => Play(clip.name, mode);
        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
        public bool Play(string animation, PlayMode mode)
        {
            Advance();
            var s = Get(animation);
            if (s == null) return false;
            foreach (var o in States.Values)
                if (!ReferenceEquals(o, s) && o.m_Enabled && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.m_Enabled = false; o.m_Time = 0f; }
            if (!s.m_Enabled) StartState(s);
            return true;
        }
        /// <summary>
        /// There is no fade here: the state starts at once as with Play, while Unity blends the
        /// weights over fadeLength.
        /// </summary>
        public void CrossFade(string animation) => Play(animation);
        public void CrossFade(string animation, float fadeLength) => Play(animation);
        public void CrossFade(string animation, float fadeLength, PlayMode mode) => Play(animation, mode);

        public AnimationState PlayQueued(string animation) => PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
        public AnimationState PlayQueued(string animation, QueueMode queue) => PlayQueued(animation, queue, PlayMode.StopSameLayer);
        /// <summary>
        /// Returns the named state itself, while Unity returns a new copy of the state made for the
        /// queued play.
        /// </summary>
        public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
        {
            var s = Get(animation);
            if (queue == QueueMode.PlayNow || !isPlaying) { s.m_Time = 0f; Play(animation, mode); }
            else m_Queue.Add(animation);
            return s;
        }

        public void Stop()
        {
            Advance();
            m_Queue.Clear();
            foreach (var s in States.Values) { s.m_Enabled = false; s.m_Time = 0f; }
        }
        public void Stop(string name)
        {
            Advance();
            if (name != null && States.TryGetValue(name, out var s)) { s.m_Enabled = false; s.m_Time = 0f; }
        }
        public void Rewind() { Advance(); foreach (var s in States.Values) s.m_Time = 0f; }
        public void Rewind(string name) { Advance(); if (name != null && States.TryGetValue(name, out var s)) s.m_Time = 0f; }
        /// <summary>
        /// Does nothing here; Unity applies the current time of every enabled state to the object
        /// at once.
        /// </summary>
        public void Sample() { }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public int tangentMode;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; tangentMode = 0; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; tangentMode = 0; }
    }

    /// <summary>Hermite curve through its keys, clamped outside them; an empty curve evaluates to 0.</summary>
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] List<Keyframe> m_Keys = new List<Keyframe>();
        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get => m_Keys.ToArray();
            set { m_Keys = new List<Keyframe>(value ?? new Keyframe[0]); m_Keys.Sort((a, b) => a.time.CompareTo(b.time)); }
        }
        public int length => m_Keys.Count;
        public Keyframe this[int index] => m_Keys[index];

        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
        public int AddKey(Keyframe key)
        {
            foreach (var k in m_Keys) if (k.time == key.time) return -1;
            int i = 0;
            while (i < m_Keys.Count && m_Keys[i].time < key.time) i++;
            m_Keys.Insert(i, key);
            return i;
        }
        public int MoveKey(int index, Keyframe key) { m_Keys.RemoveAt(index); return AddKey(key); }
        public void RemoveKey(int index) => m_Keys.RemoveAt(index);

        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0) return 0f;
            if (n == 1 || time <= m_Keys[0].time) return m_Keys[0].value;
            if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
            int i = 0;
            while (m_Keys[i + 1].time < time) i++;
            Keyframe a = m_Keys[i], b = m_Keys[i + 1];
            float dt = b.time - a.time;
            if (dt <= 0f) return b.value;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * a.outTangent * dt
                 + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * b.inTangent * dt;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float s = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, s), new Keyframe(timeEnd, valueEnd, s, 0f));
        }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
            => new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
            => new AnimationCurve(new Keyframe(timeStart, value, 0f, 0f), new Keyframe(timeEnd, value, 0f, 0f));
    }
}
