// Stand-in for the Unity engine (UnityEngine.Animation, AnimationState, AnimationClip): legacy animation with its
// clips and per-clip states; no curves are applied headless, and time only moves when code sets it.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An animation asset; headless only its length (in seconds) is known.
    /// </summary>
    public class AnimationClip : Object
    {
        [SerializeField] private float m_Length;

        public float length { get { return m_Length; } }
    }

    /// <summary>
    /// The playback state of one clip in an Animation.
    /// </summary>
    public sealed class AnimationState
    {
        internal AnimationState(AnimationClip clip)
        {
            this.clip = clip;
            weight = 1f;
            speed = 1f;
        }

        public AnimationClip clip { get; private set; }

        public string name { get { return clip.name; } }

        public float length { get { return clip.length; } }

        /// <summary>Playback position in seconds.</summary>
        public float time { get; set; }

        public float weight { get; set; }

        public float speed { get; set; }

        /// <summary>True while the state plays.</summary>
        public bool enabled { get; set; }
    }

    /// <summary>
    /// Plays legacy clips: a default clip plus a list, each with an AnimationState found by the clip's name.
    /// </summary>
    public sealed class Animation : Behaviour
    {
        [SerializeField] private AnimationClip m_Animation;
        [SerializeField] private AnimationClip[] m_Animations = new AnimationClip[0];
        private readonly Dictionary<AnimationClip, AnimationState> states = new Dictionary<AnimationClip, AnimationState>();

        /// <summary>The default clip.</summary>
        public AnimationClip clip
        {
            get { return m_Animation; }
            set { m_Animation = value; }
        }

        /// <summary>True while any state plays.</summary>
        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in States())
                {
                    if (state.enabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>The state of the clip of that name, or null.</summary>
        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState state in States())
                {
                    if (state.name == name)
                    {
                        return state;
                    }
                }
                return null;
            }
        }

        IEnumerable<AnimationState> States()
        {
            var clips = new List<AnimationClip>();
            if (m_Animation != null)
            {
                clips.Add(m_Animation);
            }
            foreach (AnimationClip c in m_Animations)
            {
                if (c != null && !clips.Contains(c))
                {
                    clips.Add(c);
                }
            }
            foreach (AnimationClip c in clips)
            {
                AnimationState state;
                if (!states.TryGetValue(c, out state))
                {
                    state = new AnimationState(c);
                    states[c] = state;
                }
                yield return state;
            }
        }

        /// <summary>Plays the default clip; false when there is none.</summary>
        public bool Play()
        {
            return m_Animation != null && Play(m_Animation.name);
        }

        /// <summary>Plays the named clip at full weight and stops the others; false when there is no such clip.</summary>
        public bool Play(string animation)
        {
            AnimationState target = this[animation];
            if (target == null)
            {
                return false;
            }
            foreach (AnimationState state in States())
            {
                if (state != target)
                {
                    state.enabled = false;
                    state.time = 0f;
                }
            }
            target.enabled = true;
            target.weight = 1f;
            return true;
        }

        /// <summary>Stops every state and rewinds it.</summary>
        public void Stop()
        {
            foreach (AnimationState state in States())
            {
                state.enabled = false;
                state.time = 0f;
            }
        }

        /// <summary>Sets every state's time to 0.</summary>
        public void Rewind()
        {
            foreach (AnimationState state in States())
            {
                state.time = 0f;
            }
        }

        /// <summary>Applies the current states to the object: no curves are loaded headless, so nothing moves.</summary>
        public void Sample()
        {
        }
    }
}
