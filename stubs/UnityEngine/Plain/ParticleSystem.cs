// Stand-in for the Unity engine (UnityEngine.ParticleSystem with MainModule, EmissionModule, MinMaxCurve): no particles
// are drawn headless; the system keeps its settings and counts the particles alive from its emission rate,
// start lifetime and the game time it has played.
namespace UnityEngine
{
    /// <summary>
    /// Emits particles at a steady rate while playing; each lives startLifetime seconds. A looping
    /// system emits until stopped, a one-shot one for duration seconds. particleCount is worked out
    /// from the system's own clock, which runs with Time.time while it plays or has particles left.
    /// Settings are read and written through the main and emission module structs.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private bool m_Looping = true;
        [SerializeField] private MinMaxCurve m_StartLifetime = 5f;
        [SerializeField] private int m_MaxParticles = 1000;
        [SerializeField] private bool m_EmissionEnabled = true;
        [SerializeField] private MinMaxCurve m_RateOverTime = 10f;

        // The system's clock: seconds since emission started, advanced lazily from Time.time.
        private float systemTime;
        private float lastClock;
        private bool running;
        private bool playing;
        private float emissionEnd = float.PositiveInfinity;
        private float clearedAt;
        private bool started;

        /// <summary>
        /// A value given as one constant or as a range between two constants (constant is the upper one).
        /// </summary>
        [System.Serializable]
        public struct MinMaxCurve
        {
            [SerializeField] private float m_ConstantMin;
            [SerializeField] private float m_ConstantMax;

            public MinMaxCurve(float constant)
            {
                m_ConstantMin = constant;
                m_ConstantMax = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                m_ConstantMin = min;
                m_ConstantMax = max;
            }

            public float constant
            {
                get { return m_ConstantMax; }
                set { m_ConstantMin = value; m_ConstantMax = value; }
            }

            public float constantMin
            {
                get { return m_ConstantMin; }
                set { m_ConstantMin = value; }
            }

            public float constantMax
            {
                get { return m_ConstantMax; }
                set { m_ConstantMax = value; }
            }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        /// <summary>
        /// The system's main settings; setting a member changes the system.
        /// </summary>
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            /// <summary>Seconds a one-shot system emits for (one loop of a looping one).</summary>
            public float duration
            {
                get { return system.m_Duration; }
                set { system.m_Duration = value; }
            }

            public bool loop
            {
                get { return system.m_Looping; }
                set { system.m_Looping = value; }
            }

            /// <summary>Seconds each particle lives (the upper constant counts).</summary>
            public MinMaxCurve startLifetime
            {
                get { return system.m_StartLifetime; }
                set { system.m_StartLifetime = value; }
            }

            public int maxParticles
            {
                get { return system.m_MaxParticles; }
                set { system.m_MaxParticles = value; }
            }
        }

        /// <summary>
        /// The system's emission settings; setting a member changes the system.
        /// </summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get { return system.m_EmissionEnabled; }
                set { system.m_EmissionEnabled = value; }
            }

            /// <summary>Particles emitted per second (the upper constant counts).</summary>
            public MinMaxCurve rateOverTime
            {
                get { return system.m_RateOverTime; }
                set { system.m_RateOverTime = value; }
            }

            /// <summary>The rate as one number; setting it makes the rate that constant.</summary>
            public float rateOverTimeMultiplier
            {
                get { return system.m_RateOverTime.constantMax; }
                set { system.m_RateOverTime = value; }
            }
        }

        public MainModule main { get { return new MainModule(this); } }

        public EmissionModule emission { get { return new EmissionModule(this); } }

        /// <summary>True from Play until Stop (or a Simulate that pauses it).</summary>
        public bool isPlaying { get { return playing; } }

        /// <summary>Particles alive now: those emitted within the last startLifetime seconds, up to maxParticles.</summary>
        public int particleCount
        {
            get
            {
                Advance();
                if (!started || !m_EmissionEnabled)
                {
                    return 0;
                }
                float end = Mathf.Min(systemTime, Mathf.Min(emissionEnd, m_Looping ? float.PositiveInfinity : m_Duration));
                float begin = Mathf.Max(clearedAt, systemTime - m_StartLifetime.constantMax);
                float alive = Mathf.Max(0f, end - begin) * m_RateOverTime.constantMax;
                return Mathf.Min(m_MaxParticles, Mathf.FloorToInt(alive + 1E-04f));
            }
        }

        void Advance()
        {
            if (running)
            {
                systemTime += Time.time - lastClock;
            }
            lastClock = Time.time;
        }

        void Restart()
        {
            systemTime = 0f;
            clearedAt = 0f;
            emissionEnd = float.PositiveInfinity;
            started = true;
        }

        /// <summary>Starts emitting (resumes a paused system, restarts a stopped one).</summary>
        public void Play(bool withChildren = true)
        {
            ForEach(withChildren, ps =>
            {
                ps.Advance();
                if (!ps.started || ps.emissionEnd < float.PositiveInfinity)
                {
                    ps.Restart();
                }
                ps.running = true;
                ps.playing = true;
            });
        }

        /// <summary>Stops emitting; particles already out live on until their lifetime ends.</summary>
        public void Stop(bool withChildren = true)
        {
            ForEach(withChildren, ps =>
            {
                ps.Advance();
                if (ps.started && ps.emissionEnd == float.PositiveInfinity)
                {
                    ps.emissionEnd = ps.systemTime;
                }
                ps.playing = false;
            });
        }

        /// <summary>Removes every particle alive now.</summary>
        public void Clear(bool withChildren = true)
        {
            ForEach(withChildren, ps =>
            {
                ps.Advance();
                ps.clearedAt = ps.systemTime;
            });
        }

        /// <summary>
        /// Moves the system t seconds on at once (from its start when restart is true) and leaves it
        /// paused there.
        /// </summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            ForEach(withChildren, ps =>
            {
                ps.Advance();
                if (restart || !ps.started)
                {
                    ps.Restart();
                }
                ps.systemTime += t;
                ps.running = false;
                ps.playing = false;
            });
        }

        void ForEach(bool withChildren, System.Action<ParticleSystem> action)
        {
            if (!withChildren)
            {
                action(this);
                return;
            }
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
            {
                action(ps);
            }
        }
    }
}
