/*
 * Creates one attachment instance from a prefab in Awake, parents it to the right hand and shows
 * or hides it on request.
 */
using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Characters
{
    public class CharacterAttachmentController : MonoBehaviour
    {
        [SerializeField] private CharacterAttachment characterAttachmentPrefab;
        [SerializeField] Transform rightHandTransform;

        private CharacterAttachment characterAttachment;

        void Awake()
        {
            // The instance starts at the scene root and SetParent keeps its world pose, so Apply
            // snaps it to the configured offsets in hand space.
            characterAttachment = Instantiate(characterAttachmentPrefab);
            characterAttachment.transform.SetParent(rightHandTransform);
            characterAttachment.Apply();
        }

        public void ShowAttachment()
        {
            characterAttachment.gameObject.SetActive(true);
        }

        public void HideAttachment()
        {
            characterAttachment.gameObject.SetActive(false);
        }
    }
}
