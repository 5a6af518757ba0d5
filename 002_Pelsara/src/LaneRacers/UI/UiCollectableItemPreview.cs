/*
 * Wraps a SnapshotImage so a collectable config can render its preview into it and its tint and
 * saturation can be adjusted. PreviewCollectable sets the texture cache before the config rebuilds
 * the image.
 */
#region

using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.UI.Widgets;
using UnityEngine;

#endregion

namespace Pelsara.LaneRacers.UI
{
    public class UiCollectableItemPreview : MonoBehaviour
    {
        [SerializeField]
        protected SnapshotImage snapshotImage;

        public void PreviewCollectable(ICollectableConfig config, SnapshotFixedCache textureCache)
        {
            // Assigned before CreatePreview so the rebuild can use the cache given for this call,
            // which may be null.
            snapshotImage.Cache = textureCache;

            //Rebuild it
            config.CreatePreview(snapshotImage);
        }

        public void SetSaturation(float value)
        {
            // Materials whose shader lacks _Saturation are left untouched.
            if (!snapshotImage.material.HasProperty("_Saturation"))
                return;

            // The float is written only after making sure the image uses an instanced material.
            if (!snapshotImage.IsInstancedMaterial)
                snapshotImage.CreateMaterialInstance();

            snapshotImage.material.SetFloat("_Saturation", value);
        }

        public void SetColor(Color color)
        {
            snapshotImage.color = color;
        }

        /// <summary>
        /// Keeps the current RGB and replaces only alpha.
        /// </summary>
        public void SetAlpha(float value)
        {
            snapshotImage.color = new Color(
                snapshotImage.color.r,
                snapshotImage.color.g,
                snapshotImage.color.b, value);
        }
    }
}
