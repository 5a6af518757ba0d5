/*
 * Drives a character's Animator through menu, garage, clothing, racing, reaction and podium phases
 * by switching layer weights and setting triggers and parameters. It also moves the character
 * between the vehicle's out-of-car and driver transforms. Awake turns on only the menu layer.
 * Setup binds the controller to a vehicle and listens for race position changes, which open the
 * reaction layer for two seconds and pick an overtake side from lane positions. PlayJumpInCar,
 * PlayRacing and SetFinishPositions need Setup to have run and RemoveFromVehicle not to have
 * cleared the vehicle.
 */
using DG.Tweening;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Routines;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.Characters;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    public class CharacterAnimationController : MonoBehaviour
    {
        Animator animator;
        Vehicle vehicle;

        private const string MoveLeftTrigger = "MoveLeft";
        private const string MoveRightTrigger = "MoveRight";

        private const string OvertakeLeftTrigger = "OvertakeLeft";
        private const string OvertakeRightTrigger = "OvertakeRight";
        private const string OvertakeRandom = "OvertakeRandom";

        private const string FistLeftTrigger = "FistLeft";
        private const string FistRightTrigger = "FistRight";

        /// <summary>
        /// Integer parameter holding the finish position; SetFinishPositions writes it and PlayIdle
        /// resets it to 0.
        /// </summary>
        private const string FinishedPositionInt = "FinishPosition";

        private const string PodiumBool = "Podium";
        private const string JumpInCarTrigger = "JumpInCar";
        private const string JumpInScreenTrigger = "JumpInScreen";

        private const string ClothingChangeTrigger = "ClothingChange";
        private const string ClothingAnimation = "ClothingAnimation";
        private const string ClothingRandom = "ClothingRandom";

        private const string GarageTauntTrigger = "GarageTaunt";
        private const string GarageNewCarTrigger = "GarageNewCar";
        private const string GarageNewCarSkinTrigger = "GarageNewCarSkin";
        private const string GarageNewCarRandom = "GarageNewCarRandom";

        private const string HitTrigger= "Hit";
        private const string HitTypeInt = "HitType";

        private const string CheerTrigger = "Cheer";
        private const string FinishCheerTrigger = "FinishCheer";

        private const string IDL_CYCLE_OFFSET_FLOAT = "IdleCycleOffset";

        /// <summary>
        /// Cast to int for the HitType parameter, so Blocking is 0, Slowing 1 and Pickup 2;
        /// reordering the members changes what the animator receives.
        /// </summary>
        public enum AnimationHitType
        {
            Blocking = 0,
            Slowing,
            Pickup
        }

        /// <summary>
        /// Animator layer indices passed to SetLayerWeight; they must match the layer order in the
        /// Animator Controller, and base layer 0 is never weighted here.
        /// </summary>
        private const int MenuLayer = 1;
        private const int CharacterCustomizationLayer = 2;
        private const int VehicleCustomizationLayer = 3;
        private const int RacingLayer = 4;
        private const int ReactionLayer = 5;
        private const int FinishedLayer = 6;

        /// <summary>
        /// Values written to the ClothingAnimation integer by PlayCharacterCustomization, not layer
        /// indices; 0 is left for slots without a mapping.
        /// </summary>
        public const int HatAnimationIndex = 1;
        public const int BodyAnimationIndex = 2;
        public const int LegsAnimationIndex = 3;

        /// <summary>
        /// Seconds the reaction layer stays fully weighted after a race position change before
        /// ResetReactionLayer clears it.
        /// </summary>
        private const float ReactionLayerDuration = 2f;
        private const float TimeBetweenCheerFist = 7f;
        private const float GarageTauntWait = 10f;

        private Routine ResetReactionLayerRoutine;
        private Routine GarageTauntRoutine;

        [Inject]
        RaceController raceController;

        private void Awake()
        {
            // Requires an Animator on the same GameObject; only OnRacePositionChanged checks it
            // for null.
            animator = GetComponent<Animator>();

            animator.SetLayerWeight(MenuLayer, 1f);
            animator.SetLayerWeight(CharacterCustomizationLayer, 0f);
            animator.SetLayerWeight(VehicleCustomizationLayer, 0f);
            animator.SetLayerWeight(RacingLayer, 0f);
            animator.SetLayerWeight(ReactionLayer, 0f);
            animator.SetLayerWeight(FinishedLayer, 0f);

            ServiceInjector.InjectInto(this);
        }

        public void Setup(Vehicle vehicle)
        {
            this.vehicle = vehicle;

            vehicle.Dispatcher.Listen<VehicleRacePositionChangedEvent>(OnRacePositionChanged);

            // A random value in [0, 1] per character for the idle offset parameter, so characters
            // sharing a controller need not idle in step.
            animator.SetFloat(IDL_CYCLE_OFFSET_FLOAT, Random.Range(0f, 1f));

            PlayIdle();
        }

        public void RemoveFromVehicle()
        {
            // Detaches to the scene root and drops the vehicle, so later PlayIdle calls take the
            // null-pivot path and OnDestroy skips releasing again.
            transform.SetParent(null);
            vehicle.Dispatcher.ReleaseAll(this);
            vehicle = null;
        }

        private void OnDestroy()
        {
            if (vehicle != null)
            {
                vehicle.Dispatcher.ReleaseAll(this);
            }
        }

        /// <summary>
        /// Unlike a position change, this leaves the reaction layer on with no timed reset;
        /// PlayIdle or PlayHit turns it off.
        /// </summary>
        public void PlayCheer()
        {
            animator.SetLayerWeight(ReactionLayer, 1f);
            animator.SetTrigger(CheerTrigger);
        }

        private void OnRacePositionChanged(VehicleRacePositionChangedEvent obj)
        {
            // Guards against events arriving after the Animator is gone; Unity's overloaded
            // equality treats a destroyed component as null.
            if (animator == null)
            {
                return;
            }

            // Every position change, gain or loss, opens the reaction layer, but only an overtake
            // plays an animation.
            animator.SetLayerWeight(ReactionLayer, 1f);

            // Stopping the previous timer restarts the window, so rapid changes keep the layer up
            // until two seconds after the last one.
            if (ResetReactionLayerRoutine != null)
            {
                ResetReactionLayerRoutine.Stop();
            }
            ResetReactionLayerRoutine = Routine.WaitForSeconds(ReactionLayerDuration, ResetReactionLayer);

            bool isOvertake = obj.NewPosition < obj.OldPosition;
            float currentLanePosition = vehicle.PositionController.TrackLanePosition;
            int currentIndex = vehicle.RaceController.RacePosition - 1;

            if (isOvertake)
            {
                // The next entry after this vehicle's zero-based index is taken as the vehicle
                // just passed; Min keeps the index inside the list, so with four vehicles and
                // position 4 the index is min(3, 4) = 3, this vehicle itself.
                Vehicle vehicleBehind = raceController.Vehicles[Mathf.Min(raceController.Vehicles.Count - 1, currentIndex + 1)];
                TrackLane blockingCurrentLane = vehicle.PositionController.CurrentLane;

                // Edge lanes map to fixed sides: Left plays the right overtake and Right the left.
                // In the center, a passed vehicle with a smaller lane position plays left,
                // otherwise right.
                switch (blockingCurrentLane)
                {
                    case TrackLane.Center:
                        if (vehicleBehind.PositionController.TrackLanePosition < currentLanePosition)
                        {
                            PlayOvertakeLeft();
                        }
                        else
                        {
                            PlayOvertakeRight();
                        }
                        break;
                    case TrackLane.Left:
                        PlayOvertakeRight();
                        break;
                    case TrackLane.Right:
                        PlayOvertakeLeft();
                        break;
                }
            }
        }

        /// <summary>
        /// Turns the reaction layer off before the hit trigger; a pending reset timer is not
        /// stopped and will set the weight to 0 again.
        /// </summary>
        public void PlayHit(AnimationHitType hitType)
        {
            animator.SetLayerWeight(ReactionLayer, 0f);
            animator.SetTrigger(HitTrigger);
            animator.SetInteger(HitTypeInt, (int)hitType);
        }

        private void ResetReactionLayer()
        {
            animator.SetLayerWeight(ReactionLayer, 0f);
        }

        public void PlayIdle()
        {
            if (vehicle != null)
            {
                PlayIdle(vehicle.VisualsController.GetTransform(VisualsTransformType.OutOfCar));
            }
            else
            {
                PlayIdle(null);
            }
        }

        /// <summary>
        /// Clears the racing, reaction, finished and clothing layers and the podium state, but
        /// leaves the menu and vehicle customization weights as they are. A null pivot makes the
        /// character a root object, so the zeroed local position puts it at the world origin.
        /// </summary>
        public void PlayIdle(Transform pivot)
        {
            animator.SetLayerWeight(RacingLayer, 0f);
            animator.SetLayerWeight(ReactionLayer, 0f);
            animator.SetLayerWeight(FinishedLayer, 0f);
            animator.SetLayerWeight(CharacterCustomizationLayer, 0f);

            animator.SetBool(PodiumBool, false);
            animator.SetInteger(FinishedPositionInt, 0);

            transform.SetParent(pivot);
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
        }

        public void PlayMoveLeft()
        {
            animator.SetTrigger(MoveLeftTrigger);
        }

        public void PlayMoveRight()
        {
            animator.SetTrigger(MoveRightTrigger);
        }

        public void PlayOvertakeLeft()
        {
            animator.SetInteger(OvertakeRandom, 1);
            animator.SetTrigger(OvertakeLeftTrigger);
        }

        public void PlayOvertakeRight()
        {
            animator.SetInteger(OvertakeRandom, 1);
            animator.SetTrigger(OvertakeRightTrigger);
        }

        public void PlayFistLeft()
        {
            animator.SetTrigger(FistLeftTrigger);
        }

        public void PlayFistRight()
        {
            animator.SetTrigger(FistRightTrigger);
        }

        public void PlayJumpInScreen()
        {
            animator.SetTrigger(JumpInScreenTrigger);
        }

        /// <summary>
        /// The jump trigger fires first. At 0.25 s MoveToSeat starts a 0.2 s tween that ends at
        /// 0.45 s, and at 0.75 s PlayRacing snaps to the exact seat pose and enables the racing
        /// layer.
        /// </summary>
        public void PlayJumpInCar()
        {
            animator.SetTrigger(JumpInCarTrigger);
            Routine.WaitForSeconds(0.25f, false, MoveToSeat);
            Routine.WaitForSeconds(0.75f, false, PlayRacing);
        }

        private void MoveToSeat()
        {
            Transform driverTransform = vehicle.VisualsController.GetTransform(VisualsTransformType.Driver);

            // Passing true keeps the current world pose, so the tween moves from where the jump
            // left the character to the seat's local origin; DORotate then turns to the driver's
            // world rotation.
            transform.SetParent(driverTransform, true);
            transform.DOLocalMove(Vector3.zero, 0.2f);
            transform.DORotate(driverTransform.rotation.eulerAngles, 0.2f);
        }

        public void PlayRacing()
        {
            animator.SetLayerWeight(RacingLayer, 1f);
            animator.SetLayerWeight(FinishedLayer, 0f);
            animator.SetBool(PodiumBool, false);

            transform.SetParent(vehicle.VisualsController.GetTransform(VisualsTransformType.Driver));
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
        }

        public void SetFinishPositions()
        {
            // Copies the vehicle's finish position into the animator for the podium state.
            int position = vehicle.RaceController.FinishPosition;
            animator.SetInteger(FinishedPositionInt, position);
        }

        public void PlayPodiumAnimation()
        {
            animator.SetLayerWeight(RacingLayer, 0f);
            animator.SetLayerWeight(FinishedLayer, 1f);
            animator.SetBool(PodiumBool, true);
        }

        public void PlayVehicleCustomization()
        {
            animator.SetLayerWeight(VehicleCustomizationLayer, 1f);
            StartGarageTauntRoutine();
        }

        /// <summary>
        /// Any pending taunt is cancelled, so each call pushes the next taunt to ten seconds from
        /// now.
        /// </summary>
        private void StartGarageTauntRoutine()
        { 
            if (GarageTauntRoutine != null)
            {
                GarageTauntRoutine.Stop();
            }
            GarageTauntRoutine = Routine.WaitForSeconds(GarageTauntWait, PlayGarageTaunt);
        }

        private void PlayGarageTaunt()
        {
            // Re-arms the timer after each taunt, giving one taunt every ten seconds while no
            // other garage call restarts it.
            animator.SetTrigger(GarageTauntTrigger);         
            StartGarageTauntRoutine();
        }

        public void PlayNewVehicleAnimation()
        {
            // Unity's integer Random.Range excludes the maximum, so this picks 0 or 1;
            // ClothingRandom below works the same way.
            animator.SetInteger(GarageNewCarRandom, Random.Range(0, 2));
            animator.SetTrigger(GarageNewCarTrigger);
            StartGarageTauntRoutine();
        }

        public void PlayNewVehicleSkinAnimation()
        {
            animator.SetTrigger(GarageNewCarSkinTrigger);
            StartGarageTauntRoutine();
        }

        public void StopVehicleCustomization()
        {
            // The taunt timer is stopped so taunts do not fire after leaving vehicle
            // customization.
            animator.SetLayerWeight(VehicleCustomizationLayer, 0f);

            if (GarageTauntRoutine != null)
            {
                GarageTauntRoutine.Stop();
            }
        }

        public void PlayCharacterCustomization(CharacterSlot slot)
        {
            // Stays 0 for any slot other than Head, Torso or Legs, such as Hands or a combined
            // slot.
            int animationLayer = 0;

            switch (slot)
            {
                case CharacterSlot.Head:
                    animationLayer = HatAnimationIndex;
                    break;
                case CharacterSlot.Torso:
                    animationLayer = BodyAnimationIndex;
                    break;
                case CharacterSlot.Legs:
                    animationLayer = LegsAnimationIndex;
                    break;
            }

            animator.SetLayerWeight(CharacterCustomizationLayer, 1f);
            animator.SetInteger(ClothingAnimation, animationLayer);
            animator.SetInteger(ClothingRandom, Random.Range(0, 2));
            animator.SetTrigger(ClothingChangeTrigger);
        }

        public void PlayFinishCheer()
        {
            animator.SetLayerWeight(ReactionLayer, 1f);
            animator.SetTrigger(FinishCheerTrigger);
        }

        public void StopCharacterCustomization()
        {
            animator.SetLayerWeight(CharacterCustomizationLayer, 0f);
        }
    }
}
