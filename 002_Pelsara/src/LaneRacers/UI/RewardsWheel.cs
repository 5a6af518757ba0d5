/*
 * Drives a reward wheel: it builds one item per slot, spins to the selected reward and then hands
 * that reward to PresentRewardWindow. SetWheelPosition picks the gold, silver or bronze look from
 * a finishing position. SetRewards fills the slots and records which reward is selected. SpinWheel
 * rotates an offset transform toward that slot, plays tension-dependent audio and Animator states
 * and starts a waiting routine. The routine, or a tap that skips it, ends by opening
 * PresentRewardWindow with the selected reward and the caller's callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.InputSystem;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.UI.Events;
using Pelsara.Framework.Routines;
using Pelsara.LaneRacers.UI.Rewards.RewardsWindow;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class RewardsWheel : MonoBehaviour
    {
        [Inject]
        private IWindowService windowService;

        [Inject]
        private TouchService touchService;

        [Inject]
        private IEventTracker globalDispatcher;

        [SerializeField]
        private ParticleSystem starsParticleSystem;

        /// <summary>
        /// Index into rewards and wheelItems of the reward the next spin lands on and presents.
        /// </summary>
        private int rewardIndex;

        private const string IntroWheelTrigger = "Intro";
        private const string SpinWheelTrigger = "Spin";
        private const string RotateAnimationInt = "RotationAnimationIndex";

        /// <summary>
        /// Seconds to wait before presenting the reward, indexed by the selected item's
        /// TensionIndex.
        /// </summary>
        [SerializeField]
        private float[] rotationDurationPerIndex;

        private Animator animator;
        private List<Reward> rewards = new List<Reward>();
        private RewardsWheelType rewardsWheelType;

        private int position;

        [SerializeField]
        private RewardWheelItem rewardWheelItemPrefab;

        [SerializeField]
        private Transform[] rewardTransforms;

        [SerializeField]
        private Transform rewardItemShowTransform;

        [SerializeField]
        private Transform rotationOffsetTransform;

        [SerializeField, EnumAsIndex(typeof(RewardsWheelType))]
        private Texture2D[] wheelTextures;

        [SerializeField]
        private Renderer[] wheelRenderers;

        private List<RewardWheelItem> wheelItems = new List<RewardWheelItem>();

        /// <summary>
        /// Read every LateUpdate and pushed to each item's visual as the motion blur alpha.
        /// </summary>
        [SerializeField]
        private float motionBlurValue;

        [SerializeField]
        private RewardsWheelFinishPosition rewardsWheelFinishPosition;

        [Header("Audio")]
        [SerializeField]
        private AudioKeyReference[] rewardAudioOnTensionIndex;

        private AudioPlayer rewardAudioPlayer;

        private Action rewardShownCallback;

        private Routine wheelAnimationRoutine;

        public RewardsWheelType RewardsWheelType { get => rewardsWheelType; private set => rewardsWheelType = value; }

        private void Awake()
        {
            // Fills the [Inject] fields before any other method uses the services.
            ServiceInjector.InjectInto(this);
            animator = GetComponent<Animator>();
        }

        /// <summary>
        /// Instantiates one item per slot and appends it; SetRewards clears wheelItems first, so
        /// list indices match slot positions.
        /// </summary>
        private void PopulateWheelItems()
        {
            for (int i = 0; i < rewardTransforms.Length; i++)
            {
                var wheelItem = Instantiate(rewardWheelItemPrefab);
                wheelItem.transform.SetParent(rewardTransforms[i], false);

                wheelItems.Add(wheelItem);
            }
        }

        private void OnEnable()
        {
            // The intro trigger fires on every enable, not only the first.
            animator.SetTrigger(IntroWheelTrigger);
        }

        private void SetTexture(Texture2D texture)
        {
            for (int a = 0; a < wheelRenderers.Length; a++)
            {
                wheelRenderers[a].material.mainTexture = texture;
            }
        }

        public void SetWheelPosition(int position)
        {
            this.position = position;
            RewardsWheelType = GetRewardWheelType(position);
            // Textures are indexed by the wheel type's enum value.
            SetTexture(wheelTextures[(int)rewardsWheelType]);
            ToggleEffects();
            UpdateEngravedPosition();

        }

        private void ToggleEffects()
        {
            switch (RewardsWheelType)
            {
                case RewardsWheelType.Gold:
                    starsParticleSystem.Play();
                    break;
                case RewardsWheelType.Silver:
                    starsParticleSystem.Stop();
                    starsParticleSystem.Clear();
                    break;
                case RewardsWheelType.Bronze:
                    starsParticleSystem.Stop();
                    starsParticleSystem.Clear();
                    break;
            }
        }

        private void UpdateEngravedPosition()
        {
            // The engraved text and material are applied one frame later; the callback reads the
            // position field when it runs, so a second SetWheelPosition in the same frame decides
            // what is shown.
            Routine.WaitForNumberOfFrames(1, () =>
            {
                rewardsWheelFinishPosition.Setup(position);
            });
        }
        public void RemoveRewards()
        {
            for (int a = 0; a < wheelItems.Count; a++)
            {
                RewardWheelItem wheelItem = wheelItems[a];

                // Unity's null check also catches items already destroyed, such as one removed by
                // SetNextReward.
                if (!wheelItem || !wheelItem.gameObject)
                {
                    continue;
                }

                Destroy(wheelItem.gameObject);
            }

            wheelItems.Clear();
            // Clears the list passed to the previous SetRewards call, since the field holds that
            // same reference.
            rewards.Clear();
        }

        public void SetRewards(List<Reward> rewards, int rewardIndex)
        {
            RemoveRewards();

            this.rewardIndex = rewardIndex;

            PopulateWheelItems();
            this.rewards = rewards;

            // Only the first min(rewards, slots) items get a reward: with 6 slots and 4 rewards,
            // items 4 and 5 stay empty, and rewards beyond the slot count are never placed.
            for (int i = 0; i < Mathf.Min(rewards.Count, rewardTransforms.Length); i++)
            {
                wheelItems[i].Setup(rewards[i]);
            }
        }

        /// <summary>
        /// Destroys the item of the current reward but leaves it in wheelItems, so the other
        /// indices keep matching their slots.
        /// </summary>
        public void SetNextReward(int rewardIndex)
        {
            Destroy(wheelItems[this.rewardIndex].gameObject);
            this.rewardIndex = rewardIndex;
        }

        private void ShowRewardItem()
        {
            var presentRewardsWindow = windowService.GetWindow<PresentRewardWindow>(WindowID.PresentRewardWindow);
            presentRewardsWindow.ShowReward(rewards[rewardIndex], rewardShownCallback);
        }

        public void SpinWheel(Action rewardShownCallback)
        {
            this.rewardShownCallback = rewardShownCallback;

            // Each reward index is 60 degrees, and the pin offset of 0 or 1 gives -15 or +15; for
            // index 2 with offset 1, 120 + 15 = 135 degrees.
            float targetRotation = rewardIndex * 60 + (GetPinOffset() * 30 - 15);

            // The offset rotation starts after 0.2 s and takes 0.1 s, separately from the Animator
            // spin.
            rotationOffsetTransform.DOLocalRotate(new Vector3(0, 0, targetRotation), .1f).SetDelay(.2f);

            // Stopping an earlier routine keeps two spins from both presenting a reward.
            wheelAnimationRoutine?.Stop();
            wheelAnimationRoutine = Routine.Start(WaitForAnimatorAnimation());

            // The selected item's tension picks the audio clip and, through the Animator integer,
            // which spin animation plays.
            var tensionIndex = wheelItems[rewardIndex].TensionIndex;

            rewardAudioPlayer = rewardAudioOnTensionIndex[tensionIndex].Play(this);

            animator.SetInteger(RotateAnimationInt, tensionIndex);
            animator.SetTrigger(SpinWheelTrigger);
        }

        private IEnumerator WaitForAnimatorAnimation()
        {
            // Restores normal speed in case a previous skip left it at 100.
            animator.speed = 1;
            // Removing before adding keeps the handler from being subscribed twice; because of the
            // one-frame yield, it is attached only from the next frame.
            touchService.OnTapEvent -= SkipWheelSpinAnimation;
            yield return null;
            touchService.OnTapEvent += SkipWheelSpinAnimation;

            // Waits the duration configured for the selected item's tension, then detaches the
            // skip handler and presents the reward.
            yield return new WaitForSeconds(rotationDurationPerIndex[wheelItems[rewardIndex].TensionIndex]);

            touchService.OnTapEvent -= SkipWheelSpinAnimation;

            ShowRewardItem();
        }

        private void SkipWheelSpinAnimation(Vector2 position)
        {
            // Fast-forwards the spin animation rather than cutting it.
            animator.speed = 100;

            if (rewardAudioPlayer != null)
            {
                rewardAudioPlayer.Stop();
            }

            touchService.OnTapEvent -= SkipWheelSpinAnimation;
            // Stopping the routine keeps it from presenting the reward a second time after this
            // skip has already done so.
            wheelAnimationRoutine?.Stop();

            globalDispatcher.Dispatch(this, new UserSkippedWheelEvent());

            ShowRewardItem();
            Debug.Log("SKIP");
        }

        private int GetPinOffset()
        {
            // Integer Range excludes the maximum, so the result is 0 or 1.
            var pinOffset = UnityEngine.Random.Range(0, 2);
            return pinOffset;
        }

        private void LateUpdate()
        {
            // Bounded by both counts so slots without a reward are skipped; destroyed items
            // compare equal to null under Unity's operator and are skipped as well.
            for (int i = 0; i < Mathf.Min(wheelItems.Count, rewards.Count); i++)
            {
                var wheelItem = wheelItems[i];

                if (wheelItem != null)
                {
                    wheelItem.UpdateMotionBlurValue(motionBlurValue);
                }
            }
        }

        /// <summary>
        /// Kills each live item's tweens and moves it back to its slot's origin.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < wheelItems.Count; i++)
            {
                var wheelItem = wheelItems[i];

                if (wheelItem != null)
                {
                    wheelItem.Reset();
                }
            }
        }

        /// <summary>
        /// Position 1 maps to gold, 2 to silver and every other value to bronze.
        /// </summary>
        private RewardsWheelType GetRewardWheelType(int position)
        {
            switch (position)
            {
                case 1:
                    return RewardsWheelType.Gold;
                case 2:
                    return RewardsWheelType.Silver;
                default:
                    return RewardsWheelType.Bronze;
            }
        }
    }
}
