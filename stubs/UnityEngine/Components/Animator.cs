// Stand-in for the Unity engine (UnityEngine): Animator (state and parameters kept; no controller graph), AnimatorStateInfo, RuntimeAnimatorController.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2, BasedOnRenderers = 1 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController() { }
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_NormalizedTime, m_Length, m_Speed;

        public bool IsName(string name) => name != null && m_Name != null && m_Name.Length > 0
            && (name == m_Name || name == "Base Layer." + m_Name || name.EndsWith("." + m_Name, StringComparison.Ordinal) || m_Name.EndsWith("." + name, StringComparison.Ordinal));
        public bool IsTag(string tag) => false;
        public float normalizedTime => m_NormalizedTime;
        public float length => m_Length;
        public float speed => m_Speed;
        public float speedMultiplier => 1f;
        public bool loop => false;
        public int fullPathHash => Animator.StringToHash("Base Layer." + (m_Name ?? ""));
        public int nameHash => fullPathHash;
        public int shortNameHash => Animator.StringToHash(m_Name ?? "");
        public int tagHash => 0;
    }

    /// <summary>Keeps its parameters and one current state per Animator. Play/CrossFade set the state; a
    /// SetTrigger, or SetBool(true), whose name is a known state (one named in an event, or played before)
    /// plays that state, and SetBool(false) leaves it. normalizedTime is the time in the state over its length (1 s) and keeps growing.
    /// Events from the prefab stand-in (AddStateEvent) are queued when their state starts and sent to the
    /// object's components by name in this Animator's next Update (the frame loop's Update pass).</summary>
    public class Animator : Behaviour
    {
        const float StateLength = 1f;

        RuntimeAnimatorController m_Controller;
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();     // bools and triggers
        Dictionary<string, bool> m_Known = new Dictionary<string, bool>();     // states heard of
        List<(string State, string Method)> m_Events = new List<(string, string)>();
        List<string> m_Pending = new List<string>();
        Dictionary<int, float> m_LayerWeights = new Dictionary<int, float>();
        string m_State = "";
        float m_StateTime, m_Mark;

        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public bool animatePhysics { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public bool fireEvents { get; set; } = true;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => m_Controller;
            set { if (!ReferenceEquals(m_Controller, value)) { m_Controller = value; Enter("", 0f); } }
        }

        // ---- the clock ----
        float Now => updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time;
        void Advance()
        {
            float now = Now;
            if (enabled && gameObject != null && gameObject.activeInHierarchy) m_StateTime += (now - m_Mark) * speed;
            m_Mark = now;
        }

        void Enter(string state, float normalizedTime)
        {
            Advance();
            m_State = state ?? "";
            m_StateTime = float.IsNegativeInfinity(normalizedTime) || float.IsNaN(normalizedTime) ? 0f : normalizedTime * StateLength;
            if (m_State.Length == 0) return;
            m_Known[m_State] = true;
            if (fireEvents)
                foreach (var e in m_Events)
                    if (e.State == m_State) m_Pending.Add(e.Method);
        }

        // Sends the events of states that started (Animator and Animation), until the object goes inactive.
        internal static void SendPending(Component owner, List<string> pending)
        {
            if (pending.Count == 0) return;
            var due = pending.ToArray();
            pending.Clear();
            foreach (var m in due)
            {
                if (!owner || !owner.gameObject.activeInHierarchy) break;
                owner.gameObject.SendMessage(m, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>Stand-in control (the prefab loader's `event` line): send method when state starts playing.</summary>
        internal void AddStateEvent(string state, string method)
        {
            m_Events.Add((state, method));
            m_Known[state] = true;
        }

        // Sent by the frame loop's Update pass: delivers the events of states that started.
        void Update()
        {
            Advance();
            SendPending(this, m_Pending);
        }

        // ---- states ----
        static string Short(string state) { int dot = state?.LastIndexOf('.') ?? -1; return dot >= 0 ? state.Substring(dot + 1) : state; }

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime) => Enter(Short(stateName), normalizedTime);
        public void CrossFade(string stateName, float transitionDuration) => Play(stateName);
        public void CrossFade(string stateName, float transitionDuration, int layer) => Play(stateName, layer);
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) => Play(stateName, layer, normalizedTime);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Advance();
            return new AnimatorStateInfo { m_Name = m_State, m_Length = StateLength, m_Speed = speed, m_NormalizedTime = m_StateTime / StateLength };
        }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;
        public bool IsInTransition(int layerIndex) => false;
        public float GetLayerWeight(int layerIndex) => m_LayerWeights.TryGetValue(layerIndex, out var w) ? w : layerIndex == 0 ? 1f : 0f;
        public void SetLayerWeight(int layerIndex, float weight) => m_LayerWeights[layerIndex] = weight;
        public void Rebind() => Enter("", 0f);

        // ---- parameters ----
        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
            if (value && m_Known.ContainsKey(name) && m_State != name) Enter(name, 0f);
            else if (!value && m_State == name) Enter("", 0f); // a state a bool plays is left when the bool clears
        }
        public bool GetBool(string name) => m_Bools.TryGetValue(name, out var v) && v;

        public void SetTrigger(string name)
        {
            if (m_Known.ContainsKey(name)) { m_Bools[name] = false; Enter(name, 0f); }
            else m_Bools[name] = true;
        }
        public void ResetTrigger(string name) => m_Bools[name] = false;

        public void SetInteger(string name, int value) => m_Ints[name] = value;
        public int GetInteger(string name) => m_Ints.TryGetValue(name, out var v) ? v : 0;

        public void SetFloat(string name, float value) => m_Floats[name] = value;
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => m_Floats[name] = value;
        public float GetFloat(string name) => m_Floats.TryGetValue(name, out var v) ? v : 0f;

        /// <summary>A name hash (CRC-32 of the UTF-8 name).</summary>
        public static int StringToHash(string name)
        {
            name ??= "";
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return unchecked((int)~crc);
        }
    }
}
