/*
 * Sets up a character model at runtime. Initialize attaches outfit and animation controllers and a
 * material property component on the skinned mesh's object, hides attachments, and records the
 * config, name and locale. The model can then be attached to or removed from a vehicle through the
 * animation controller. The root bone and visuals transforms are exposed for other systems.
 */
using Pelsara.Framework.Utilities;
using Pelsara.LaneRacers.UI.PlayerLabels;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Characters
{

    [RequireComponent(typeof(CharacterAttachmentController))]
    public class Character : MonoBehaviour
    {
        [SerializeField] private Transform rootBone;
        [SerializeField] private Transform visuals;
        [SerializeField] private SkinnedMeshRenderer characterRenderer;

        public CharacterOutfitController OutfitController { get; private set; }
        public CharacterAnimationController AnimationController { get; private set; }
        public CharacterAttachmentController AttachmentController { get; private set; }
        public CharacterConfig CharacterConfig { get; private set; }

        public string Name { get; private set; }
        public Locale Locale { get; private set; }

        public Graphics.MaterialProperties MaterialProperties { get; private set; }

        /// <summary>
        /// Call this once, before AddToVehicle or RemoveFromVehicle. AddComponent adds another
        /// instance on each call, and both vehicle methods use AnimationController.
        /// </summary>
        public void Initialize(CharacterConfig config, string name, Locale locale)
        {
            this.CharacterConfig = config;
            this.OutfitController = gameObject.AddComponent<CharacterOutfitController>();
            this.AnimationController = gameObject.AddComponent<CharacterAnimationController>();
            // Added on the renderer's object rather than the character root.
            this.MaterialProperties = characterRenderer.gameObject.AddComponent<Graphics.MaterialProperties>();
            // Fetched rather than added, because RequireComponent guarantees it is already
            // present.
            this.AttachmentController = gameObject.GetComponent<CharacterAttachmentController>();

            this.AttachmentController.HideAttachment();

            this.Name = name;
            this.Locale = locale;
        }

        public void AddToVehicle(Vehicle vehicle)
        {
            AnimationController.Setup(vehicle);
        }

        public void RemoveFromVehicle()
        {
            AnimationController.RemoveFromVehicle();
        }

        public Transform GetRootBone()
        {
            return rootBone;
        }

        public Transform GetVisualsTransform()
        {
            return visuals;
        }
    }
}
