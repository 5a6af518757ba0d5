/*
 * An asset that holds one complete ambience: skybox prefab, shader textures and values, sun light,
 * and the three trilight ambient colours. AmbienceService.ApplySettings copies all of these into
 * the scene. The field defaults give a usable starting look for a new asset.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Ambience
{
    /// <summary>
    /// Creatable from the asset menu. sunDirection becomes the light's rotation and is what
    /// ResetLightDirection restores. worldSpaceShadowSize and worldSpaceShadowSpeed are packed into
    /// one vector as xy and zw. previewLighting is sent to shaders as 1 or 0. lightingRamp is
    /// applied only when it is not null. The hidden fields can still be set from code. The Range
    /// attributes limit only the inspector sliders: sunIntensity to 0–8, and ambientColorInfluence
    /// and FogDensity to 0–1. obstacleAmbientColor goes to a shader global, not to RenderSettings.
    /// </summary>
    [CreateAssetMenu(menuName = "Ambience Settings", fileName = "Ambience Settings")]
    public class AmbienceSettings : ScriptableObject
    {
        #region Fields

        /**************************************************/
        [Header("Skybox")]
        public GameObject SkyBoxPrefab;

        /**************************************************/
        public Texture2D skyReflection;

        /**************************************************/
        [HideInInspector]
        public Texture2D lightingRamp;

        /**************************************************/
        public Texture2D environmentMatcap;

        /**************************************************/
        public Texture2D worldSpaceShadows;

        /**************************************************/
        public Vector2 worldSpaceShadowSize;

        /**************************************************/
        public Vector2 worldSpaceShadowSpeed;

        /**************************************************/
        [HideInInspector]
        public bool previewLighting;

        /**************************************************/
        [Header("Fog")]
        public Texture2D fogRamp;

        /**************************************************/
        [Header("Directional Light")]
        [Range(0f, 8f)]
        public float sunIntensity = 1.05f;

        /**************************************************/
        public Color sunColor = new Color(1.0f, 0.95f, 0.87f, 1.0f);

        /**************************************************/
        [HideInInspector]
        [ColorUsage(true, true, 0, 8, 0.125f, 3)]
        public Color bloomColor = Color.black;

        /**************************************************/
        public Quaternion sunDirection = new Quaternion(0.3061862f, -0.8838835f, 0.1767767f, 0.3061863f);

        /**************************************************/
        public Color environmentRimColor = Color.black;

        /**************************************************/
        [HideInInspector]
        [Range(0f, 1f)]
        public float ambientColorInfluence = 0.5f;

        /**************************************************/
        [Header("Ambient Light")]
        public Color ambientSkyColor = new Color(0.23f, 0.5f, 0.76f, 1.0f);

        /**************************************************/
        public Color ambientEquatorColor = new Color(0.75f, 0.75f, 0.67f, 1.0f);

        /**************************************************/
        public Color ambientGroundColor = new Color(0.68f, 0.51f, 0.38f, 1.0f);

        /**************************************************/
        public Color obstacleAmbientColor = new Color(0.67f, 0.47f, 0.76f, 1.0f);

        /**************************************************/
        [Range(0f, 1f)]
        public float FogDensity = 0.002f;

        #endregion
    }
}
