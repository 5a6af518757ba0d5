/*
 * Turns an AmbienceSettings asset into the scene's look. It swaps the spawned skybox, pushes
 * textures, colours and numbers into global shader properties, sets the directional light and the
 * trilight ambient colours, and records the asset in LastAppliedSettings. OverrideLightDirection
 * rotates the light temporarily. ResetLightDirection restores the sun rotation from
 * LastAppliedSettings, so ApplySettings must have succeeded at least once before it is called.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Ambience
{
    public class AmbienceService : MonoBehaviour
    {
        #region Fields

        /**************************************************/
        [SerializeField]
        private Light directionalLight;

        /**************************************************/
        [SerializeField]
        private GameObject instantiatedSkybox;

        #endregion

        #region Properties

        /**************************************************/
        public AmbienceSettings LastAppliedSettings { get; set; }

        #endregion

        #region Methods

        /**************************************************/
        public void ApplySettings(AmbienceSettings settings)
        {
            // With null settings, the scene and LastAppliedSettings stay unchanged.
            if (settings == null)
            {
                Debug.LogWarning(
                    "No ambient settings supplied! Make sure the theme has settings to choose from!");
                return;
            }

            if (instantiatedSkybox != null)
            {
                // DestroyImmediate is used because Destroy cannot be used outside play mode, and
                // this method also runs in the editor through AmbiencePreset.
                DestroyImmediate(instantiatedSkybox);
            }

            // Without a prefab, the old skybox is still removed and nothing replaces it.
            if (settings.SkyBoxPrefab != null)
            {
                instantiatedSkybox = Instantiate(settings.SkyBoxPrefab);
            }

            // Only the lighting ramp is guarded: a null ramp keeps the previous global value. The
            // textures below are set even when null.
            if (settings.lightingRamp != null)
            {
                Shader.SetGlobalTexture("_LIGHTING_RAMP", settings.lightingRamp);
            }

            Shader.SetGlobalTexture("_SKY_TEXTURE", settings.skyReflection);
            Shader.SetGlobalColor("_BLOOM_COLOR", settings.bloomColor);
            Shader.SetGlobalFloat("_AMBIENT_INTENSITY", settings.ambientColorInfluence);
            Shader.SetGlobalFloat("_FOG_DENSITY", settings.FogDensity);
            Shader.SetGlobalTexture("_FOG_RAMP", settings.fogRamp);
            Shader.SetGlobalColor("_AMBIENT_OBSTACLE", settings.obstacleAmbientColor);
            // The bool is sent as 1 or 0, since shaders receive it as a float.
            Shader.SetGlobalFloat("_PREVIEW_AMBIENT", settings.previewLighting ? 1 : 0);
            Shader.SetGlobalTexture("_ENVIRONMENT_MATCAP", settings.environmentMatcap);
            Shader.SetGlobalTexture("_DIRECTIONAL_SHADOWS", settings.worldSpaceShadows);
            Shader.SetGlobalColor("_ENVIRONMENT_RIM_COLOR", settings.environmentRimColor);
            // Packs two Vector2 values into one Vector4: xy is the shadow size and zw the scroll
            // speed. For example, size (10, 20) and speed (0.5, 0) give (10, 20, 0.5, 0).
            Shader.SetGlobalVector("_DIRECTIONAL_SHADOW_MATRIX",
                new Vector4(settings.worldSpaceShadowSize.x,
                    settings.worldSpaceShadowSize.y,
                    settings.worldSpaceShadowSpeed.x,
                    settings.worldSpaceShadowSpeed.y));

            // directionalLight must be assigned in the inspector, or these lines fail.
            directionalLight.transform.rotation = settings.sunDirection;
            directionalLight.color = settings.sunColor;
            directionalLight.intensity = settings.sunIntensity;

            // Trilight mode makes Unity use the sky, equator and ground colours set below.
            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Trilight;
            RenderSettings.ambientSkyColor = settings.ambientSkyColor;
            RenderSettings.ambientEquatorColor = settings.ambientEquatorColor;
            RenderSettings.ambientGroundColor = settings.ambientGroundColor;

            LastAppliedSettings = settings;
        }

        /**************************************************/
        public void OverrideLightDirection(Vector3 direction)
        {
            // The vector is read as Euler angles in degrees. For example, (50, -30, 0) tilts the
            // light 50 degrees around x and turns it -30 around y.
            directionalLight.transform.rotation = Quaternion.Euler(direction);
        }

        /**************************************************/
        public void ResetLightDirection()
        {
            // Returns the light to the sun rotation of the last applied settings.
            // LastAppliedSettings is null until ApplySettings has succeeded.
            directionalLight.transform.rotation = LastAppliedSettings.sunDirection;
        }

        #endregion
    }
}
