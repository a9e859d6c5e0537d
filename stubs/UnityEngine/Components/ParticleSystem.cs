// Stand-in for the Unity engine (UnityEngine): ParticleSystem (keeps its playing state; no particles are simulated).
using System;

namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1 }

    /// <summary>Runs on the scaled game clock. Play starts it (and, by default, the systems under it); a
    /// non-looping system stops by itself after duration (plus startDelay). Its particles count as alive for
    /// startLifetime after it stops. With playOnAwake (the default) it plays whenever its object becomes active.</summary>
    public class ParticleSystem : Component
    {
        bool m_Playing, m_Paused;
        float m_Time, m_Mark, m_AliveUntil = -1f;

        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float startDelay { get; set; }
        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public float startRotation { get; set; }
        public Color startColor { get; set; } = Color.white;
        public float gravityModifier { get; set; }
        public float emissionRate { get; set; } = 10f;
        public bool enableEmission { get; set; } = true;
        public float playbackSpeed { get; set; } = 1f;
        public int maxParticles { get; set; } = 1000;
        public uint randomSeed { get; set; }
        public ParticleSystemSimulationSpace simulationSpace { get; set; }
        /// <summary>
        /// This gives 1 while playing with emission on and 0 otherwise, whatever the rate or
        /// lifetime. Unity reports the number of live particles.
        /// </summary>
        public int particleCount => isPlaying && enableEmission ? 1 : 0;

        void Advance()
        {
            float now = Time.time;
            if (m_Playing && !m_Paused)
            {
                m_Time += (now - m_Mark) * playbackSpeed;
                float end = duration + startDelay;
                if (!loop && m_Time >= end)
                {
                    m_Playing = false;
                    m_AliveUntil = now - (m_Time - end) + startLifetime;
                    m_Time = end;
                }
            }
            m_Mark = now;
        }

        public bool isPlaying { get { Advance(); return m_Playing && !m_Paused; } }
        public bool isPaused { get { Advance(); return m_Playing && m_Paused; } }
        public bool isStopped { get { Advance(); return !m_Playing; } }
        public bool isEmitting => isPlaying && enableEmission;
        public float time
        {
            get { Advance(); return loop && duration > 0f ? m_Time % duration : m_Time; }
            set { Advance(); m_Time = Math.Max(0f, value); }
        }

        public void Play() => Play(true);
        public void Play(bool withChildren) => Each(withChildren, p => p.PlaySelf());
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) => Each(withChildren, p => p.StopSelf());
        public void Pause() => Pause(true);
        public void Pause(bool withChildren) => Each(withChildren, p => { p.Advance(); if (p.m_Playing) p.m_Paused = true; });
        public void Clear() => Clear(true);
        public void Clear(bool withChildren) => Each(withChildren, p => p.m_AliveUntil = -1f);
        public void Simulate(float t) => Simulate(t, true, true);
        public void Simulate(float t, bool withChildren) => Simulate(t, withChildren, true);
        public void Simulate(float t, bool withChildren, bool restart) => Each(withChildren, p =>
        {
            p.Advance();
            if (restart) p.m_Time = 0f;
            p.m_Time += t;
            p.m_Playing = true; p.m_Paused = true; // Simulate leaves the system paused, as in Unity
        });
        /// <summary>
        /// The count is ignored and no particles are made; IsAlive only stays true for
        /// startLifetime from now. Unity emits count particles at once.
        /// </summary>
        public void Emit(int count) { Advance(); m_AliveUntil = Math.Max(m_AliveUntil, Time.time + startLifetime); }
        public bool IsAlive() => IsAlive(true);
        public bool IsAlive(bool withChildren)
        {
            bool alive = false;
            Each(withChildren, p => { p.Advance(); if (p.m_Playing || Time.time < p.m_AliveUntil) alive = true; });
            return alive;
        }

        void PlaySelf()
        {
            Advance();
            if (!m_Playing) m_Time = 0f;
            m_Playing = true; m_Paused = false;
        }
        void StopSelf()
        {
            Advance();
            if (m_Playing) m_AliveUntil = Time.time + startLifetime;
            m_Playing = false; m_Paused = false; m_Time = 0f;
        }
        void Each(bool withChildren, Action<ParticleSystem> f)
        {
            if (!withChildren || gameObject == null) { f(this); return; }
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) f(p);
        }

        // Sent by the stand-in's life cycle, as for any component.
        void OnEnable() { if (playOnAwake) PlaySelf(); }
        void OnDisable() { Advance(); m_Playing = false; m_Paused = false; m_Time = 0f; m_AliveUntil = -1f; }
    }
}
