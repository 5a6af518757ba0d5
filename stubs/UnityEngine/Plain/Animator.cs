// Stand-in for the Unity engine (UnityEngine.Animator, RuntimeAnimatorController): no state machine runs headless;
// the animator keeps its parameters, layer weights, speed and the state last played.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A state-machine animation controller asset (its graph is not loaded headless).
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
    }

    /// <summary>
    /// Plays a controller's state machine. Headless it keeps the values set on it: parameters by name
    /// (a trigger stays set until ResetTrigger, as no transition consumes it), layer weights (base
    /// layer 1, others 0 until set), speed and the state named by Play. It is never in a transition.
    /// </summary>
    public sealed class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController m_Controller;
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        private readonly Dictionary<int, string> playing = new Dictionary<int, string>();
        private float speedValue = 1f;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; }
        }

        public float speed
        {
            get { return speedValue; }
            set { speedValue = value; }
        }

        /// <summary>The base layer plus every layer given a weight so far.</summary>
        public int layerCount
        {
            get
            {
                int count = 1;
                foreach (int layer in layerWeights.Keys)
                {
                    count = Mathf.Max(count, layer + 1);
                }
                return count;
            }
        }

        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public bool GetBool(string name) { return Get<bool>(name); }
        public int GetInteger(string name) { return Get<int>(name); }
        public float GetFloat(string name) { return Get<float>(name); }

        T Get<T>(string name)
        {
            object value;
            return parameters.TryGetValue(name, out value) && value is T ? (T)value : default(T);
        }

        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }

        public float GetLayerWeight(int layerIndex)
        {
            float weight;
            return layerWeights.TryGetValue(layerIndex, out weight) ? weight : layerIndex == 0 ? 1f : 0f;
        }

        public bool IsInTransition(int layerIndex) { return false; }

        /// <summary>Records stateName as the state of the layer (-1: the base layer).</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            playing[Mathf.Max(layer, 0)] = stateName;
        }
    }
}
