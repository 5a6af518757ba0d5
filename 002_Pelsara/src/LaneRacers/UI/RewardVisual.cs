/*
 * Base component for a reward's on-screen object, used both by the reward window and the wheel.
 * Initialize has to run first: it stores the reward that PlayShowAnimation reads for its type
 * audio, and spawns any rarity background effect under the object. PlayShowAnimation plays that
 * audio, fires the Animator's Show trigger and schedules the subclass's Show(false) one second
 * later. ShowAt places and activates the object under a parent. Subclasses supply Populate, Show
 * and Close, and count selects the odd or even slot layout.
 */
using System.Collections.Generic;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.Pooling;
using DG.Tweening;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    [RequireComponent(typeof(Animator))]
    public abstract class RewardVisual : MonoBehaviour
    {
        /// <summary>
        /// Target uniform scale used by PresentRewardWindow when growing the visual in.
        /// </summary>
        public virtual float DisplaySize => 500;

        [SerializeField]
        protected Renderer motionblurRenderer;

        [SerializeField]
        private Transform[] oddRewardPositions;

        [SerializeField]
        private Transform[] evenRewardPositions;

        /// <summary>
        /// One clip per RewardTypes value, indexed by the enum's integer value.
        /// </summary>
        [SerializeField, EnumAsIndex(typeof(RewardTypes))]
        private AudioKeyReference[] typeCardAudio;

        protected Animator animator;
        protected Reward reward;
        protected int count;
        private Sequence foldOpenSequence;

        protected List<GameObject> rewardVisuals = new List<GameObject>();

        protected const string SHOW_ANIMATION_TRIGGER = "Show";

        protected const float FOLD_DURATION = 0.35f;

        /// <summary>
        /// Layout follows the parity of count: 3 gives the odd positions, while 4 or 0 gives the
        /// even ones.
        /// </summary>
        protected Transform[] RewardPositions
        {
            get => count % 2 != 0 ? oddRewardPositions : evenRewardPositions;
        }

        public abstract void Populate(int count, bool instant = false);

        /// <summary>
        /// Writes value as the alpha of the motion blur material's tint, keeping its colour at
        /// mid-grey; objects without that renderer ignore the call.
        /// </summary>
        public void SetMotionBlurValue(float value)
        {
            if (motionblurRenderer == null)
            {
                return;
            }

            motionblurRenderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, value));
        }
        public abstract void Show(bool instant);
        public abstract void Close();

        protected virtual void Awake()
        {
            animator = GetComponent<Animator>();
        }

        public virtual void PlayShowAnimation()
        {
            var typeCardAudioReference = typeCardAudio[(int)reward.RewardType];

            if (typeCardAudioReference != (AudioKey)null)
            {
                typeCardAudioReference.Play(this);
            }

            animator.SetTrigger(SHOW_ANIMATION_TRIGGER);

            // Killing the pending sequence means that replaying the animation within the second
            // leaves only one delayed Show call.
            foldOpenSequence?.Kill();
            // The non-instant reveal runs one second after the Show trigger fires.
            foldOpenSequence = DOTween.Sequence()
                .AppendCallback(() => Show(false))
                .SetDelay(1.00f);

        }

        public virtual void Initialize(Reward reward)
        {
            this.reward = reward;

            // Rarity effects are optional; when one is set, an instance is taken from the pool and
            // parented under this visual, keeping its world position.
            var rewardRarityBackgroundParticleEffect = reward.Rarity.RewardBackgroundParticleEffect;

            if (rewardRarityBackgroundParticleEffect != null)
            {
                var rarityParticleEffect = SimplePool.Spawn(rewardRarityBackgroundParticleEffect);
                rarityParticleEffect.transform.SetParent(transform);
            }
        }

        /// <summary>
        /// Reparents while keeping the world transform, then overwrites local position, rotation
        /// and scale with the given values unless the matching keep flag is set, and finally
        /// activates the object; with only a parent given, the object sits at the parent's origin
        /// with scale 1.
        /// </summary>
        public void ShowAt(Transform parent = null, Vector3 offset = new Vector3(), float scale = 1, Quaternion rotation = new Quaternion(), bool keepPosition = false, bool keepScale = false, bool keepRotation = false)
        {
            if (parent != null)
            {
                transform.SetParent(parent, true);
            }

            if (!keepPosition)
            {
                transform.localPosition = offset;
            }

            if (!keepRotation)
            {
                transform.localRotation = rotation;
            }

            if (!keepScale)
            {
                transform.localScale = Vector3.one * scale;
            }

            gameObject.SetActive(true);
        }

        public virtual void OnDestroy()
        {
        }
    }
}
