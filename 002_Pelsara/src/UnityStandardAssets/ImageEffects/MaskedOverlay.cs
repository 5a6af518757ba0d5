/*
 * Camera image effect that pushes an overlay texture, three blend intensities and three blend
 * colors into a material built from overlayShader. Each rendered frame is blitted through pass 0
 * of that material, or copied through unchanged when the resource check fails.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

namespace UnityStandardAssets.ImageEffects
{
    [ExecuteInEditMode, RequireComponent (typeof(Camera))]
    [AddComponentMenu ("Image Effects/Other/Masked Overlay")]
    public class MaskedOverlay : PostEffectsBase
    {
        public Texture2D texture;

        /// <summary>
        /// The inspector sliders limit each intensity to 0..2.
        /// </summary>
        [Range(0f, 2f)]
        public float alphaBlendIntensity;
        [Range(0f, 2f)]
        public float multiplyIntensity;
        [Range(0f, 2f)]
        public float screenIntensity;

        public Color alphaBlendColor = Color.black;
        public Color multiplyColor = Color.black;
        public Color screenColor = Color.white;

        [HideInInspector] public Shader overlayShader;
        private Material overlayMaterial;

        /// <summary>
        /// Runs CheckSupport and creates or reuses overlayMaterial from overlayShader through the
        /// PostEffectsBase helpers. When isSupported is false it calls ReportAutoDisable. The
        /// return value tells OnRenderImage whether to apply the effect.
        /// </summary>
        public override bool CheckResources ()
        {
            CheckSupport (false);
            overlayMaterial = CheckShaderAndCreateMaterial (overlayShader, overlayMaterial);

            if (!isSupported)
            {
                ReportAutoDisable ();
            }

            return isSupported;
        }

        void OnRenderImage (RenderTexture source, RenderTexture destination) {
            if (CheckResources () == false)
            {
                Graphics.Blit (source, destination);
                return;
            }

            // Passed to the shader as _UV_Transform with components (1, 0, 0, 1).
            Vector4 uv_Transform = new Vector4 (1, 0, 0, 1);

            overlayMaterial.SetVector ("_UV_Transform", uv_Transform);
            overlayMaterial.SetFloat ("_AlphaBlendIntensity", alphaBlendIntensity);
            overlayMaterial.SetFloat ("_MultiplyIntensity", multiplyIntensity);
            overlayMaterial.SetFloat ("_ScreenIntensity", screenIntensity);
            overlayMaterial.SetTexture ("_Overlay", texture);
            overlayMaterial.SetColor("_AlphaBlendColor", alphaBlendColor);
            overlayMaterial.SetColor("_MultiplyColor", multiplyColor);
            overlayMaterial.SetColor("_ScreenColor", screenColor);

            Graphics.Blit (source, destination, overlayMaterial, 0);
        }
    }
}
