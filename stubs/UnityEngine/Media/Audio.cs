// Stand-in for UnityEngine's AudioSource, AudioClip and audio filters (the Unity engine is not here): no sound
// is made, but a source's play position advances in real time in Update, so isPlaying ends with the clip.
using System.Collections.Generic;

namespace UnityEngine
{
    // The game's sounds are empty placeholders: a clip's length is 0.
    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        float m_Time;
        bool m_Playing;
        List<float> m_OneShots = new List<float>(); // seconds left of each PlayOneShot

        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float spatialBlend { get; set; }
        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; m_Playing = false; m_Time = 0f; } }
        public float time { get { return m_Time; } set { m_Time = m_Clip == null ? 0f : Mathf.Clamp(value, 0f, m_Clip.length); } }
        public bool isPlaying { get { return m_Playing || m_OneShots.Count > 0; } }

        public void Play() { m_Time = 0f; m_Playing = m_Clip != null; }
        public void Stop() { m_Playing = false; m_Time = 0f; m_OneShots.Clear(); }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) m_OneShots.Add(clip.length); }

        void Update()
        {
            float dt = Time.unscaledDeltaTime;
            for (int i = m_OneShots.Count - 1; i >= 0; i--)
                if ((m_OneShots[i] -= dt) <= 0f) m_OneShots.RemoveAt(i);
            if (!m_Playing) return;
            m_Time += dt;
            float len = m_Clip.length;
            if (m_Time < len) return;
            if (loop) m_Time = len > 0f ? m_Time % len : 0f;
            else { m_Playing = false; m_Time = 0f; }
        }
    }

    public class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency { get; set; } = 5000f;
    }

    public class AudioReverbFilter : Behaviour { }
}
