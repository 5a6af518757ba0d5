/*
 * Keeps a world-space label, made of a name text and an animated flag, on a vehicle's driver,
 * turned to face the main camera and faded by its distance to that camera. Awake builds the flag
 * from its prefab. Set binds the label to a vehicle and fills in the text, the flag texture and an
 * animation offset. Update then follows the driver and sets the alpha every frame. Show and Hide
 * run a half-second routine that ramps a visibility factor, which CalculateAlpha multiplies into
 * the distance fade, so a label bound to a vehicle stays invisible until Show has run.
 */
using Pelsara.Framework.Routines;
using Pelsara.LaneRacers.Gameplay;
using TMPro;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.PlayerLabels
{
    public class LabelBillboard : MonoBehaviour
    {
        [System.NonSerialized]
        public Vehicle Vehicle;

        private SkinnedMeshRenderer flagRenderer;
        private Animator flagAnimator;

        [SerializeField]
        private TextMeshPro text;

        [SerializeField]
        private VisibilityDistanceConfig flagVisibility;
        [SerializeField]
        private VisibilityDistanceConfig nametagVisibility;

        [SerializeField]
        private GameObject flagPrefab;

        [SerializeField]
        private Transform flagTransform;

        private Transform driverTransform;

        private Routine fadeRoutine;

        /// <summary>
        /// Fade factor from 0 to 1, written by FadeIn and FadeOut; it starts at 0.
        /// </summary>
        private float visibility;

        private const float fadeDuration = 0.5f;

        public string Text
        {
            set { text.SetText(value); }
        }

        private void Awake()
        {
            // The flag is parented with worldPositionStays false, so it takes flagTransform's
            // local placement; Set relies on the renderer and animator found here.
            var flag = Instantiate(flagPrefab);
            flag.transform.SetParent(flagTransform, false);

            flagRenderer = flag.GetComponentInChildren<SkinnedMeshRenderer>();
            flagAnimator = flag.GetComponent<Animator>();
        }

        [System.Serializable] private struct VisibilityDistanceConfig
        {
            [SerializeField]
            public float nearTransparentDistance;
            [SerializeField]
            public float nearOpaqueOffset;
            [SerializeField]
            public float farOpaqueDistance;
            [SerializeField]
            public float farTransparentOffset;
        }

        /// <summary>
        /// Fades in from nearTransparentDistance over nearOpaqueOffset, then subtracts a fade-out
        /// ramp that starts at farOpaqueDistance and runs over farTransparentOffset. Example: with
        /// config 2, 3, 20, 10 at distance 25, nearAlpha is 1, the ramp is (25-20)/10 = 0.5, and
        /// the result is 0.5 times visibility.
        /// </summary>
        private float CalculateAlpha(float distance, VisibilityDistanceConfig visibilityDistanceConfig)
        {
            float nearAlpha = Mathf.Clamp01((distance - visibilityDistanceConfig.nearTransparentDistance) / visibilityDistanceConfig.nearOpaqueOffset);
            float farAlpha = Mathf.Clamp01(nearAlpha - Mathf.Clamp01((distance - visibilityDistanceConfig.farOpaqueDistance) / visibilityDistanceConfig.farTransparentOffset));

            return farAlpha * visibility;
        }

        public void Set(string objectName, Vehicle objVehicle, string name, Texture flag)
        {
            gameObject.name = objectName;
            Vehicle = objVehicle;

            Text = name;
            flagRenderer.material.mainTexture = flag;
            // A random offset from 0 to 0.5 keeps the flags of different labels from waving in
            // step.
            flagAnimator.SetFloat("AnimationOffset", Random.Range(0.0f, 0.5f));

            if (Vehicle != null)
            {
                // Update follows this driver transform; with no vehicle the transform is left as
                // it was.
                driverTransform = Vehicle.VisualsController.GetTransform(VisualsTransformType.Driver);
            }
        }

        /// <summary>
        /// Stops the running fade so that Show and Hide never both write visibility at once.
        /// </summary>
        private void ResetFadeRoutine()
        {
            if (fadeRoutine != null)
            {
                fadeRoutine.Stop();
            }
        }

        public void Show()
        {
            ResetFadeRoutine();
            fadeRoutine = Routine.UpdateSeconds(fadeDuration, FadeIn);
        }

        private void FadeIn(Pelsara.Framework.Time.Timer timer)
        {
            // With fadeDuration 0.5 s, a CurrentTime of 0.25 gives visibility 0.5.
            visibility = timer.CurrentTime / fadeDuration;
        }

        private void FadeOut(Pelsara.Framework.Time.Timer timer)
        {
            visibility = 1 - (timer.CurrentTime / fadeDuration);
        }

        public void Hide()
        {
            ResetFadeRoutine();
            fadeRoutine = Routine.UpdateSeconds(fadeDuration, FadeOut);
        }

        private void Update()
        {
            if (Vehicle != null)
            {
                transform.position = driverTransform.position;
            }

            if (Camera.main != null)
            {
                transform.rotation = Camera.main.transform.rotation;

                float distance = Vector3.Distance(transform.position, Camera.main.transform.position);

                float flagAlpha = CalculateAlpha(distance, flagVisibility);

                // Labels without a vehicle stay fully opaque, ignoring both distance and the fade.
                if (Vehicle == null)
                {
                    SetAlpha(1);
                }
                else
                {
                    SetAlpha(flagAlpha);
                }
            }
        }

        private void SetAlpha(float alpha)
        {
            // Renderer.material gives this renderer its own material instance, so the alpha change
            // affects only this flag.
            Color color = flagRenderer.material.color;
            color.a = alpha;
            flagRenderer.material.color = color;

            text.SetAlpha(alpha);
        }
    }
}
