/*
 * Asset pairing a visual prefab with a preview image and mask texture; each GetInstantiatedVisual
 * call creates a new unparented copy for the caller to place.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.Gameplay.Characters
{
    [CreateAssetMenu(menuName = "Character/ModelPart")]
    public class ModelPart : ScriptableObject
    {
        [SerializeField] public Image PreviewImage;
        [SerializeField] private GameObject visualPrefab;
        [SerializeField] public Texture2D MaskTexture;

        public GameObject VisualPrefab { get { return visualPrefab; } }

        public GameObject GetInstantiatedVisual()
        {
            return Instantiate(visualPrefab);
        }
    }
}
