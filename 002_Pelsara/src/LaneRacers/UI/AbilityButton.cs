/*
 * Shows the icon of the player vehicle's ready ability and hides it again once that ability is
 * used or becomes inactive. Vehicle ability events flow into OnAbilityStateChanged, which decides
 * between Show and Hide using abilityData (the ability on display) and lastUsedAbilityData (the
 * ability just used). Show normally starts ShowEnumerator as a Routine, which cycles through
 * random ability icons like a slot machine before settling on the real one and switching on the
 * ready effect. During an active tutorial the icon is loaded at once instead. Hide and window show
 * clear the state and switch the ready effect off.
 */
using DG.Tweening;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Routines;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Abilities;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.LaneRacers.UI.Widgets;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI {
    public class AbilityButton : PlayerVehicleWidget {
        /// <summary>
        /// Each cycled icon starts 235 units above centre, settles at 0, then exits toward -235.
        /// </summary>
        const float INITIAL_POSITION = 235;
        const float FINAL_POSITION = -235;
        /// <summary>
        /// Number of passes through the ability list in the cycling animation; each pass ends on
        /// the real ability.
        /// </summary>
        const int LOOPS = 2;

        [SerializeField]
        SnapshotImage iconImage;

        [SerializeField]
        [EnumAsIndex(typeof(VehicleAbilityType))]
        GameObject[] abilityPrefabs;

        [SerializeField]
        Pelsara.Framework.Audio.Library.AudioKeyReference cycleSound;

        [SerializeField]
        Pelsara.Framework.Audio.Library.AudioKeyReference selectSound;

        [SerializeField]
        Image godRayImage;

        [SerializeField]
        ParticleSystem abilityParticleSystem;

        [Pelsara.Framework.Core.ServiceLocator.Inject]
        TutorialService tutorialService;

        GameObject[] cachedFinalAbilityPrefabs;

        AbilityStateChangeEvent abilityData;
        AbilityStateChangeEvent lastUsedAbilityData;

        List<GameObject> randomizedPowerupsList = new List<GameObject>();
        Routine animationRoutine;
        Sequence sequence;

        /// <summary>
        /// The non-null entries of abilityPrefabs, compacted and built once on first use, so later
        /// changes to abilityPrefabs are not picked up.
        /// </summary>
        GameObject[] finalAbilityPrefabs {
            get {
                if(cachedFinalAbilityPrefabs == null) {
                    List<GameObject> objects = new List<GameObject>();
                    for(int i = 0; i < abilityPrefabs.Length; i++) {
                        GameObject abilityPrefab = abilityPrefabs[i];
                        if(abilityPrefab == null) {
                            continue;
                        }
                        objects.Add(abilityPrefab);
                    }
                    cachedFinalAbilityPrefabs = objects.ToArray();
                }
                return cachedFinalAbilityPrefabs;
            }
        }

        protected override void NewVehicleSet(Vehicle vehicle) {
            vehicle.Dispatcher.Listen<AbilityStateChangeEvent>(OnAbilityStateChanged);
        }

        public override void OnWindowInitialized(Framework.UserInterface.Window window) {
            base.OnWindowInitialized(window);
            // Injection fills tutorialService, which Show reads.
            Pelsara.Framework.Core.ServiceLocator.ServiceInjector.InjectInto(this);
        }

        protected override void WindowOnOnShownEvent(Framework.UserInterface.IWindow obj) {
            abilityData = null;
            lastUsedAbilityData = null;

            iconImage.Unload();
            iconImage.gameObject.SetActive(false);
            // Not animated, so the god rays vanish immediately instead of fading.
            ToggleAbilityReadyEffect(false, false);
        }

        /// <summary>
        /// Type values past the end of the array, or with a null prefab, are ignored.
        /// </summary>
        bool ShouldHandleAbilityType(VehicleAbilityType type) {
            int typeIndex = (int)type;
            return typeIndex < abilityPrefabs.Length && abilityPrefabs[typeIndex] != null;
        }

        void OnAbilityStateChanged(AbilityStateChangeEvent data) {
            if(!ShouldHandleAbilityType(data.AbilityType)) {
                return;
            }
            // After an ability is used, the next event of the same type that is not Active only
            // clears this memory and is otherwise ignored. For example, Active, then Ready for the
            // same type: the Ready does not show the icon.
            if(lastUsedAbilityData != null && lastUsedAbilityData.AbilityType == data.AbilityType && data.AbilityState != AbilityState.Active) {
                lastUsedAbilityData = null;
                return;
            }
            // With nothing on display, only a Ready event shows an icon.
            if(abilityData == null) {
                if(data.AbilityState == AbilityState.Ready) {
                    Show(data);
                }
            } else if(abilityData.AbilityType == data.AbilityType) {
                // Same type as the one shown: Active remembers it and hides, InActive hides, and
                // Ready changes nothing.
                if(data.AbilityState == AbilityState.Active) {
                    lastUsedAbilityData = abilityData;
                    Hide();
                }
                else if(data.AbilityState == AbilityState.InActive) {
                    Hide();
                }
            } else {
                // A different type replaces the shown icon whatever its state.
                Show(data);
            }
        }

        /// <summary>
        /// Ready effect: god rays fade or snap, the particles restart, and the icon pulses in a
        /// loop. animated only affects the god ray alpha.
        /// </summary>
        void ToggleAbilityReadyEffect(bool isOn, bool animated = true) {
            if(isOn) {
                if(animated) {
                    godRayImage.DOFade(1f, 0.5f);
                } else {
                    godRayImage.SetAlpha(1f);
                }
                abilityParticleSystem.Clear();
                abilityParticleSystem.Play();

                if(sequence == null) {
                    // Built once with infinite loops and auto-kill off so it can be paused and
                    // restarted. One loop scales 1 to 1.3 to 1 over 1.4 seconds.
                    sequence = DOTween.Sequence().SetLoops(-1).SetAutoKill(false);
                    sequence.Append(iconImage.transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.7f).SetEase(Ease.InCirc));
                    sequence.Append(iconImage.transform.DOScale(new Vector3(1f, 1f, 1f), 0.7f).SetEase(Ease.OutBounce));
                }
                sequence.Restart();
                sequence.Play();
            } else {
                if(animated) {
                    godRayImage.DOFade(0f, 0.5f);
                } else {
                    godRayImage.SetAlpha(0f);
                }
                abilityParticleSystem.Stop();
                if(sequence != null && sequence.IsPlaying()) {
                    sequence.Pause();
                    // Only rotation is reset here; scale stays wherever the pulse was paused.
                    iconImage.transform.localEulerAngles = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Nothing is reset on hide; state is cleared on the next show instead.
        /// </summary>
        protected override void WindowOnOnHiddenEvent(Framework.UserInterface.IWindow window) {
        }

        void StopAnimationRoutine() {
            if(animationRoutine != null) {
                animationRoutine.Stop();

                // The cycle sound belongs to the running animation, so it is stopped only when a
                // routine exists.
                if(cycleAudioPlayer != null && cycleAudioPlayer.IsPlaying) {
                    cycleAudioPlayer.Stop();
                }
            }
        }

        void Hide() {
            // Cleared first so later events treat the button as empty.
            abilityData = null;
            StopAnimationRoutine();

            ToggleAbilityReadyEffect(false);

            iconImage.transform.DOScale(0f, 0.2f).OnComplete(() => {
                iconImage.gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// Any cycling animation already running is stopped before the new one starts, so only one
        /// routine drives the icon.
        /// </summary>
        void Show(AbilityStateChangeEvent data, bool animated = true) {
            StopAnimationRoutine();

            if(tutorialService.HasActiveTutorial()) {
                animated = false;
            }

            abilityData = data;

            if(!animated) {
                // The instant path only loads and sizes the image; it does not run the cycle or
                // the ready effect.
                iconImage.Load(abilityPrefabs[(int)abilityData.AbilityType], false);
                iconImage.SetNativeSize();
                return;
            }

            animationRoutine = Routine.Start(ShowEnumerator());
        }

        Framework.Audio.AudioPlayer cycleAudioPlayer;

        IEnumerator ShowEnumerator() {
            GeneratePowerupList();

            iconImage.transform.localScale = Vector3.one;
            iconImage.color = Color.white;

            // Each step lasts 0.025 s longer than the one before, so the cycle slows down. With 4
            // prefabs and 2 loops there are 8 steps, lasting 0.05, 0.075, up to 0.225 seconds.
            float animTime = 0.05f;
            int currentIndexCount = 0;

            // Stored so StopAnimationRoutine can stop the sound if the cycle is interrupted.
            cycleAudioPlayer = cycleSound.Play(this);

            while(currentIndexCount < randomizedPowerupsList.Count) {
                GameObject currentGameObject = randomizedPowerupsList[currentIndexCount];
                float halfTime = animTime / 2;

                iconImage.rectTransform.anchoredPosition = new Vector2(0, INITIAL_POSITION);
                iconImage.rectTransform.localScale = Vector3.zero;
                iconImage.Load(currentGameObject, false);
                iconImage.SetNativeSize();

                iconImage.gameObject.SetActive(true);

                iconImage.transform.DOLocalMoveY(0, halfTime).SetEase(Ease.OutCirc);
                iconImage.transform.DOScale(1f, halfTime).SetEase(Ease.OutCirc);
                yield return new WaitForSeconds(halfTime);

                // The last entry, the real ability, stays centred instead of exiting.
                if(currentIndexCount < randomizedPowerupsList.Count - 1) {
                    iconImage.transform.DOLocalMoveY(FINAL_POSITION, halfTime).SetEase(Ease.InCirc);
                    iconImage.transform.DOScale(0, halfTime).SetEase(Ease.InCirc);
                    yield return new WaitForSeconds(halfTime);
                }
                animTime += 0.025f;
                currentIndexCount++;
            }

            selectSound.Play(this, null);
            cycleAudioPlayer.Stop();

            // Pops to 1.5 over 0.2 s, then bounces back to 1 once that ends.
            iconImage.gameObject.transform.DOScale(1.5f, 0.2f);
            iconImage.gameObject.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBounce).SetDelay(0.2f);
            ToggleAbilityReadyEffect(true);
        }
        /// <summary>
        /// Each of the LOOPS passes takes count - 1 random prefabs without repeats, leaving out the
        /// real ability, and then appends the real ability. For example, with prefabs A, B, C, D
        /// and C as the real ability, each pass is A, B and D in random order followed by C, giving
        /// 8 entries that end on C.
        /// </summary>
        void GeneratePowerupList() {
            randomizedPowerupsList.Clear();
            int count = finalAbilityPrefabs.Length;
            for(int i = 0; i < LOOPS; ++i) {
                List<GameObject> templist = new List<GameObject>(finalAbilityPrefabs);
                for(int j = 0; j < count; ++j) {
                    if(j < count - 1) {
                        randomizedPowerupsList.Add(GetRandomAbility(ref templist, abilityPrefabs[(int)abilityData.AbilityType]));
                    } else {
                        randomizedPowerupsList.Add(abilityPrefabs[(int)abilityData.AbilityType]);
                    }
                }
            }
        }
        GameObject GetRandomAbility(ref List<GameObject> options, GameObject butGameObject = null) {
            // The exclusion is applied to a copy, so the excluded prefab stays in options; the
            // picked prefab is removed from options, which prevents repeats within a pass.
            List<GameObject> tempOptions = new List<GameObject>(options);
            if(butGameObject != null) {
                tempOptions.Remove(butGameObject);
            }
            GameObject randomAbility = tempOptions.Random();
            options.Remove(randomAbility);
            return randomAbility;

        }
        bool CanUsePickup() {
            // True while no just-used ability is remembered.
            return lastUsedAbilityData == null;
        }
    }
}
