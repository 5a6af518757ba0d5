// Stand-in for the Unity engine (UnityStandardAssets.ImageEffects.PostEffectsBase, of its standard assets): the base of
// camera image effects, with the support checks and material creation its subclasses call.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>
    /// Base of camera image effects. Headless every shader counts as supported.
    /// </summary>
    public class PostEffectsBase : MonoBehaviour
    {
        protected bool isSupported = true;

        /// <summary>Subclasses check their shaders and materials here; returns isSupported.</summary>
        public virtual bool CheckResources()
        {
            Debug.LogWarning("CheckResources () for " + ToString() + " should be overwritten.");
            return isSupported;
        }

        /// <summary>Marks the effect supported (image effects and depth textures are, headless).</summary>
        protected bool CheckSupport(bool needDepth)
        {
            isSupported = true;
            return true;
        }

        /// <summary>
        /// Returns m2Create when it already uses s, else a new material with s. A missing shader
        /// disables the effect and gives null; an unsupported one marks the effect unsupported.
        /// </summary>
        protected Material CheckShaderAndCreateMaterial(Shader s, Material m2Create)
        {
            if (s == null)
            {
                Debug.Log("Missing shader in " + ToString());
                enabled = false;
                return null;
            }
            if (s.isSupported && m2Create != null && m2Create.shader == s)
            {
                return m2Create;
            }
            if (!s.isSupported)
            {
                isSupported = false;
                enabled = false;
                return null;
            }
            Material material = new Material(s);
            material.hideFlags = HideFlags.DontSave;
            return material;
        }

        /// <summary>Logs that the effect was turned off because the platform cannot run it.</summary>
        protected void ReportAutoDisable()
        {
            Debug.LogWarning("The image effect " + ToString() + " has been disabled as it's not supported on the current platform.");
        }
    }
}
