// Stand-in for the Unity engine (UnityEngine): audio (AudioSource, AudioListener, AudioClip); nothing is heard, the state is kept.
using System;

namespace UnityEngine
{

    /// <summary>A silent clip; length is 1 s unless set (Create gives it its samples / frequency).</summary>
    public class AudioClip : Object
    {
        public float length { get; internal set; } = 1f;
        public int frequency { get; internal set; } = 44100;
        public int channels { get; internal set; } = 1;
        public int samples => (int)(length * frequency);

        public AudioClip() { }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    /// <summary>Plays in the game's real-time clock: Play starts the clip, which stays playing for its length
    /// divided by |pitch| (for ever when looping); PlayOneShot also counts as playing for the shot's length.
    /// Pause keeps the position; Stop rewinds. With playOnAwake (the default) it plays its clip whenever it
    /// becomes enabled on an active object, and disabling it stops it, as in Unity.</summary>
    public class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        bool m_Playing, m_Paused;
        float m_Time, m_Mark;       // position in the clip (s), and the clock when it was last brought up to date
        float m_ShotEnd = -1f;      // clock time when the last one-shot ends

        public AudioClip clip { get => m_Clip; set { if (m_Clip != value) { m_Clip = value; m_Playing = false; m_Paused = false; m_Time = 0f; } } }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;

        static float Now => Time.realtimeSinceStartup;

        // Brings the clip position up to date; a non-looping clip that ran out stops.
        void Advance()
        {
            float now = Now;
            if (m_Playing && !m_Paused && !AudioListener.pause)
            {
                m_Time += (now - m_Mark) * Math.Abs(pitch);
                float len = m_Clip != null ? m_Clip.length : 0f;
                if (len <= 0f) m_Playing = false;
                else if (m_Time >= len)
                {
                    if (loop) m_Time %= len;
                    else { m_Playing = false; m_Time = 0f; }
                }
            }
            m_Mark = now;
        }

        public bool isPlaying
        {
            get { Advance(); return (m_Playing && !m_Paused) || Now < m_ShotEnd; }
        }
        public float time
        {
            get { Advance(); return m_Time; }
            set { Advance(); m_Time = Math.Max(0f, value); }
        }

        public void Play()
        {
            Advance();
            if (m_Clip == null) return;
            if (!m_Paused) m_Time = 0f;
            m_Playing = true; m_Paused = false;
        }
        // Sent by the stand-in's life cycle, as for any component.
        void OnEnable() { if (playOnAwake && m_Clip != null) Play(); }
        void OnDisable() { Advance(); m_Playing = false; m_Paused = false; m_Time = 0f; m_ShotEnd = -1f; }

        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        public void Stop() { Advance(); m_Playing = false; m_Paused = false; m_Time = 0f; m_ShotEnd = -1f; }
        public void Pause() { Advance(); if (m_Playing) m_Paused = true; }
        public void UnPause() { Advance(); m_Paused = false; }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            float end = Now + clip.length / Math.Max(1e-3f, Math.Abs(pitch));
            if (end > m_ShotEnd) m_ShotEnd = end;
        }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }
}
