// Stand-in for UnityEngine's ParticleSystem (the Unity engine is not here): nothing is drawn, but the system
// emits while playing and emission is on (for its duration unless looping), particles live for their lifetime,
// and a non-looping system stops playing once its duration is over and its last particle is gone; all in Update.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Behaviour
    {
        bool m_Playing, m_Emission = true;
        float m_Time, m_Owed;
        const float StartLifetime = 5f, EmissionRate = 10f; // Unity's defaults for a new system
        List<float> m_Particles = new List<float>(); // seconds left of each live particle

        public bool loop { get; set; } = true;
        public float duration { get; set; } = 5f;
        public bool enableEmission { get { return m_Emission; } set { m_Emission = value; } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public bool isPlaying { get { return m_Playing; } }

        public struct EmissionModule
        {
            readonly ParticleSystem m_System;
            internal EmissionModule(ParticleSystem system) { m_System = system; }
            public bool enabled { get { return m_System.m_Emission; } set { m_System.m_Emission = value; } }
        }

        public void Play() { if (!m_Playing) { m_Playing = true; m_Time = 0f; m_Owed = 0f; } }
        public void Emit(int count) { for (int i = 0; i < count; i++) m_Particles.Add(StartLifetime); }

        void Update()
        {
            float dt = Time.deltaTime;
            for (int i = m_Particles.Count - 1; i >= 0; i--)
                if ((m_Particles[i] -= dt) <= 0f) m_Particles.RemoveAt(i);
            if (!m_Playing) return;
            m_Time += dt;
            if (m_Emission && (loop || m_Time <= duration))
            {
                m_Owed += EmissionRate * dt;
                Emit((int)m_Owed);
                m_Owed -= (int)m_Owed;
            }
            if (!loop && m_Time >= duration && m_Particles.Count == 0) m_Playing = false;
        }
    }
}
