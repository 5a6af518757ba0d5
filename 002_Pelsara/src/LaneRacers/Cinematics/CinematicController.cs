/*
 * Holds one instance per cinematic type, indexed by the enum's integer value. Awake creates every
 * prefab as an inactive child, placing each at its world offset or at the local origin.
 * PlayCinematic activates, initializes and plays the requested instance and remembers it as the
 * current one. StopCinematic either stops a given type, optionally deactivating it, or stops the
 * current one while leaving it active.
 */
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Time;
using Pelsara.LaneRacers.Ambience;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.StateMachine.Game;
using UnityEngine;

namespace Pelsara.LaneRacers.Cinematics
{
    public class CinematicController : MonoBehaviour
    {
        /// <summary>
        /// The array position must match each CinematicType's integer value, because lookups index
        /// this array by casting the enum.
        /// </summary>
        [SerializeField, EnumAsIndex(typeof(CinematicType))]
        private Cinematic[] cinematicPrefabs;

        private Cinematic[] cachedCinematics;

        private Cinematic currentCinematic;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);

            this.InstantiateCinematics();
        }

        private void InstantiateCinematics()
        {
            cachedCinematics = new Cinematic[cinematicPrefabs.Length];
            for (int i = 0; i < cachedCinematics.Length; ++i)
            {
                var cinematic = Instantiate(cinematicPrefabs[i]);

                // SetParent keeps the world position here, so one of the two branches below must
                // place the instance.
                cinematic.transform.SetParent(transform);

                if ((cinematic).UseOffset)
                {
                    cinematic.transform.position = cinematic.CinematicOffset;
                }
                else
                {
                    cinematic.transform.localPosition = Vector3.zero;
                }

                cinematic.transform.localRotation = Quaternion.identity;

                // If the prefab is active, the cinematic's Awake has already run during
                // Instantiate, so its visuals exist but stay hidden until Play.
                cinematic.gameObject.SetActive(false);

                cachedCinematics[i] = cinematic;
            }
        }

        /// <summary>
        /// Initialize runs on every play, so subclass setup such as creating characters repeats
        /// each time. A previous current cinematic is replaced without being stopped.
        /// </summary>
        public void PlayCinematic(CinematicType type, System.Action cinematicCompleteCallback = null)
        {
            this.currentCinematic = this.cachedCinematics[(int) type];
            currentCinematic.gameObject.SetActive(true);
            currentCinematic.Initialize();
            currentCinematic.Play(cinematicCompleteCallback);
        }

        public Cinematic GetCinematic(CinematicType type)
        {
            return this.cachedCinematics[(int) type];
        }

        /// <summary>
        /// By default the instance is deactivated after stopping. The Stop call happens even when
        /// the cinematic is not playing, which the base Stop tolerates.
        /// </summary>
        public void StopCinematic(CinematicType type, bool disableOnStop = true)
        {
            var cinematic = this.cachedCinematics[(int) type];
            if (cinematic != null)
            {
                cinematic.Stop();

                if (disableOnStop)
                {
                    cinematic.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Unlike the typed overload, this does not deactivate the GameObject or clear
        /// currentCinematic, so calling it again calls Stop again.
        /// </summary>
        public void StopCinematic()
        {
            if (this.currentCinematic != null)
            {
                this.currentCinematic.Stop();
            }
        }
    }
}
