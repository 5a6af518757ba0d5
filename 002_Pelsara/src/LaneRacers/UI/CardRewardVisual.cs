/*
 * Shows a card-style reward as a stack of card objects. Shader properties are taken from the
 * reward's rarity and type, and the card icon can come from a rendered snapshot. Awake registers
 * five material properties and records the template card's local transform. Initialize pushes
 * rarity and type values through SetVisuals, and Populate makes hidden clones of the template for
 * the extra cards. Show then moves the template and the clones onto RewardPositions, either at
 * once or with tweens. Close puts everything back at the recorded transform, and OnDestroy
 * releases the snapshot texture and the clones.
 */
using DG.Tweening;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.LaneRacers.Graphics;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.Snapshots;
using Pelsara.LaneRacers.Snapshots.General;
using Pelsara.LaneRacers.Snapshots.Snapshots;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class CardRewardVisual : RewardVisual
    {
        /// <summary>
        /// OutBack overshoots slightly before settling. It is used for the move, rotate and scale
        /// tweens in PositionRewardVisual.
        /// </summary>
        private const DG.Tweening.Ease MOVEMENT_EASE = DG.Tweening.Ease.OutBack;

        /// <summary>
        /// These property objects are added to cardMaterialProperties in Awake. Later code only
        /// changes their values and calls UpdateProperties to push them to the card material.
        /// </summary>
        private readonly MaterialProperty rewardIconTextureProperty =
            new MaterialProperty("_RewardIcon", new Texture());

        private readonly MaterialProperty rewardRarityColorProperty =
            new MaterialProperty("_Color", Color.white);

        private readonly MaterialProperty rewardRarityValueProperty =
            new MaterialProperty("_CardRarityValue", .1f);

        private readonly MaterialProperty rewardTypeIconTextureProperty =
            new MaterialProperty("_TypeIcon", new Texture());

        private readonly MaterialProperty rewardTypePatternTextureProperty =
            new MaterialProperty("_Pattern", new Texture());

        /// <summary>
        /// Created by SetSnapshotPrefab and unloaded in OnDestroy when present.
        /// </summary>
        private Pelsara.Framework.ResourceAssets.Loading.ILoadableTexture guiTexture;
        [SerializeField] private SnapshotSize snapshotSize = SnapshotSize.Medium;
        [SerializeField] private GameObject rewardVisual;
        [SerializeField] private MaterialProperties cardMaterialProperties;
        /// <summary>
        /// Both arrays are indexed by the integer value of reward.RewardType. Each reward type that
        /// is shown needs an entry, or SetVisuals throws IndexOutOfRangeException.
        /// </summary>
        [SerializeField, EnumAsIndex(typeof(RewardTypes))] private Texture2D[] typeCardIcon;
        [SerializeField, EnumAsIndex(typeof(RewardTypes))] private Texture2D[] typeCardPattern;

        /// <summary>
        /// Captured from the template in Awake. Clones share the template's parent, so
        /// RevertRewardVisual can restore the template and every clone to these local values.
        /// </summary>
        private Vector3 originalPosition;
        private Quaternion originalRotation;
        private Vector3 originalScale;
        private DG.Tweening.Sequence moveToParentTween;

        public override float DisplaySize => 1100f;

        protected override void Awake()
        {
            base.Awake();

            cardMaterialProperties.Properties.Add(rewardIconTextureProperty);
            cardMaterialProperties.Properties.Add(rewardRarityColorProperty);
            cardMaterialProperties.Properties.Add(rewardRarityValueProperty);
            cardMaterialProperties.Properties.Add(rewardTypeIconTextureProperty);
            cardMaterialProperties.Properties.Add(rewardTypePatternTextureProperty);

            // These values are recorded before any positioning, so Close can always return cards
            // to the layout they started from.
            originalPosition = rewardVisual.transform.localPosition;
            originalRotation = rewardVisual.transform.localRotation;
            originalScale = rewardVisual.transform.localScale;
        }

        public override void Initialize(Reward reward)
        {
            base.Initialize(reward);
            SetVisuals();
        }

        public void SetVisuals()
        {
            // Reads the reward stored by the base Initialize. CollectableRewardPanel also calls
            // this directly, so a reward must already be assigned.
            rewardRarityColorProperty.Color = reward.Rarity.UiColor;
            rewardRarityValueProperty.FloatValue = reward.Rarity.CardRarityValue;
            rewardTypeIconTextureProperty.DefaultTexture = typeCardIcon[(int)reward.RewardType];
            rewardTypePatternTextureProperty.DefaultTexture = typeCardPattern[(int)reward.RewardType];
            // Unity's Renderer.material gives this renderer its own material instance, so the
            // motion-blur texture only affects this visual.
            motionblurRenderer.material.SetTexture("_MainTex", reward.Rarity.CardMotionBlurTexture);
            cardMaterialProperties.UpdateProperties();
        }

        public override void Populate(int count, bool instant = false)
        {
            this.count = count;
            DestroyInstantiatedVisuals();

            // The template card counts as one card and also takes position 0, so clones cover the
            // rest. For example, count 5 with 3 positions gives Min(4, 2) = 2 clones, and 3 cards
            // end up visible. A count of 0 or 1 gives a negative or zero bound, and no clones are
            // made.
            int visualsToInstantiateCount = Mathf.Min(this.count - 1, RewardPositions.Length - 1);

            for (int i = 0; i < visualsToInstantiateCount; i++)
            {
                var instance = GameObject.Instantiate(rewardVisual);
                // Passing false keeps local values relative to the new parent. The template's
                // local position is then copied so every clone starts stacked on the template.
                instance.transform.SetParent(rewardVisual.transform.parent, false);
                instance.transform.localPosition = rewardVisual.transform.localPosition;
                instance.SetActive(false);
                rewardVisuals.Add(instance);
            }

            // Clones start inactive and reverted. Show activates them later, at once here when
            // instant is true.
            Close();

            if (instant)
                Show(instant);
        }

        public void SetSnapshotPrefab(GameObject itemPrefab)
        {
            // The snapshot texture is loaded through WaitForDependencies. The Texture reference is
            // handed to the material right after that call, without waiting for the load.
            guiTexture = new SnapshotTexture(
                itemPrefab,
                Snapshots.Camera.SnapshotCameraLocationID.Default,
                snapshotSize);

            this.WaitForDependencies(() =>
            {
                Loader.Load(guiTexture);
            });

            SetPreviewTexture(guiTexture.Texture);
        }

        public void SetPreviewTexture(Texture texture)
        {
            rewardIconTextureProperty.DefaultTexture = texture;
            cardMaterialProperties.UpdateProperties();
        }

        public override void PlayShowAnimation()
        {
            base.PlayShowAnimation();
            // The template's property object spins half a turn over 0.6 s, while each clone's
            // first child is flipped 180° at once. Rotate is relative, so repeated calls add up
            // until Close resets the children.
            cardMaterialProperties.transform.DOLocalRotate(180 * Vector3.up, 0.6f);

            for (int i = 0; i < rewardVisuals.Count; i++)
                rewardVisuals[i].transform.GetChild(0).transform.Rotate(Vector3.up, 180f);
        }

        public override void Close()
        {
            // When no clones exist, this returns before the template is reverted.
            if (rewardVisuals.Count == 0)
                return;

            RevertRewardVisual(rewardVisual);

            for (int i = 0; i < rewardVisuals.Count; i++)
            {
                rewardVisuals[i].gameObject.SetActive(false);
                RevertRewardVisual(rewardVisuals[i]);
            }

            for (int i = 0; i < rewardVisuals.Count; i++)
                rewardVisuals[i].transform.GetChild(0).ResetLocal();
        }

        public override void OnDestroy()
        {
            if (guiTexture != null)
            {
                // The snapshot texture is unloaded before the clones are destroyed and before the
                // base class cleans up.
                guiTexture.UnloadInstantly();
            }

            DestroyInstantiatedVisuals();

            base.OnDestroy();
        }

        private void PositionRewardVisual(GameObject visual, Transform target, bool instant)
        {
            if (instant)
            {
                // The instant path copies world position and rotation, but assigns the target's
                // local scale as this visual's local scale.
                visual.transform.position = target.position;
                visual.transform.rotation = target.rotation;
                visual.transform.localScale = target.localScale;
            }
            else
            {
                // Killing existing tweens on the transform stops a previous Show or fold from
                // fighting the new move, rotate and scale tweens.
                visual.transform.DOKill();
                visual.transform.DOMove(target.position, FOLD_DURATION).SetEase(MOVEMENT_EASE);
                visual.transform.DORotate(target.rotation.eulerAngles, FOLD_DURATION).SetEase(MOVEMENT_EASE);
                visual.transform.DOScale(target.localScale, FOLD_DURATION).SetEase(MOVEMENT_EASE);
            }
        }

        private void RevertRewardVisual(GameObject visual)
        {
            visual.transform.localPosition = originalPosition;
            visual.transform.localRotation = originalRotation;
            visual.transform.localScale = originalScale;
        }

        private void DestroyInstantiatedVisuals()
        {
            for (int i = 0; i < rewardVisuals.Count; i++)
                Destroy(rewardVisuals[i].gameObject);

            rewardVisuals.Clear();
        }

        public override void Show(bool instant)
        {
            // A single card (count 1 or less) stays where it is. Without any positions there is
            // nowhere to place cards.
            if (count <= 1)
                return;

            if (RewardPositions.Length == 0)
                return;

            PositionRewardVisual(rewardVisual, RewardPositions[0], instant);

            // The template takes position 0, so clone i goes to position i + 1. For example, 2
            // clones and 3 positions send clone 0 to position 1 and clone 1 to position 2. The Min
            // keeps the index valid if positions were fewer than clones.
            for (int i = 0; i < Mathf.Min(rewardVisuals.Count, RewardPositions.Length - 1); i++)
            {
                rewardVisuals[i].gameObject.SetActive(true);
                PositionRewardVisual(rewardVisuals[i], RewardPositions[i + 1], instant);
            }
        }
    }
}
