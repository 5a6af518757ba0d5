/*
 * Defines the abstract base for challenge definitions stored as registry enum items, each with an
 * icon and a way to build a Challenge from a cup challenge record. Static properties lazily
 * resolve the collection and seven named entries. Each entry is typed as its concrete subclass, so
 * callers get subclass members without casting.
 */
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.Metagame.Cups;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
    public abstract class ChallengeConfig : EnumItem
    {
        [SerializeField] private Sprite icon;

        /// <summary>
        /// Each concrete subclass decides how a record turns into a Challenge; records of this type
        /// come from CupChallengesConfig.Records.
        /// </summary>
        public abstract Challenge GetChallenge(ICupChallengeConfigRecord config);

        private static ChallengeConfigs values;
        /// <summary>
        /// Cached after the first non-null lookup in EnumRegistry; a null result is retried on the
        /// next read.
        /// </summary>
        public static ChallengeConfigs Values
        {
            get
            {
                if (values == null)
                {
                    values = (ChallengeConfigs)EnumRegistry.GetEnum("eebdc0341212ab94f91a784b8a4014a0");
                }
                return values;
            }
        }

        private static WinRaceChallengeConfig tBD;
        /// <summary>
        /// The entry is cast to the subclass named in the property type; if the registry holds a
        /// different ChallengeConfig subclass under that identifier, the cast throws
        /// InvalidCastException. Nothing is cached while Values is null.
        /// </summary>
        public static WinRaceChallengeConfig TBD
        {
            get
            {
                if (tBD == null && Values != null)
                {
                    tBD = (WinRaceChallengeConfig)Values.GetEnumItem("3d9c390049b056c41b272b2e4fd5af7e");
                }
                return tBD;
            }
        }

        private static WinRaceChallengeConfig cupChallengeOne;
        /// <summary>
        /// The numbered cup challenges each use a different subclass, so which property is read
        /// fixes the kind of challenge returned.
        /// </summary>
        public static WinRaceChallengeConfig CupChallengeOne
        {
            get
            {
                if (cupChallengeOne == null && Values != null)
                {
                    cupChallengeOne = (WinRaceChallengeConfig)Values.GetEnumItem("799b353726920be4aa2b18fc311b9a3f");
                }
                return cupChallengeOne;
            }
        }

        private static TimedRaceChallengeConfig cupChallengeTwo;
        public static TimedRaceChallengeConfig CupChallengeTwo
        {
            get
            {
                if (cupChallengeTwo == null && Values != null)
                {
                    cupChallengeTwo = (TimedRaceChallengeConfig)Values.GetEnumItem("acf0039a1801e3d4198721896991269f");
                }
                return cupChallengeTwo;
            }
        }

        private static BoostActivationChallengeConfig cupChallengeThree;
        public static BoostActivationChallengeConfig CupChallengeThree
        {
            get
            {
                if (cupChallengeThree == null && Values != null)
                {
                    cupChallengeThree = (BoostActivationChallengeConfig)Values.GetEnumItem("b73bdf73c1f05bb41b37a1eb145454c4");
                }
                return cupChallengeThree;
            }
        }

        private static AvoidObstaclesChallengeConfig cupChallengeFour;
        public static AvoidObstaclesChallengeConfig CupChallengeFour
        {
            get
            {
                if (cupChallengeFour == null && Values != null)
                {
                    cupChallengeFour = (AvoidObstaclesChallengeConfig)Values.GetEnumItem("7831b33f5a637574792c24339c5c67c1");
                }
                return cupChallengeFour;
            }
        }

        private static HitCompetitorsChallengeConfig cupChallengeFive;
        public static HitCompetitorsChallengeConfig CupChallengeFive
        {
            get
            {
                if (cupChallengeFive == null && Values != null)
                {
                    cupChallengeFive = (HitCompetitorsChallengeConfig)Values.GetEnumItem("f3c320ee9a841f049bc538158da2584a");
                }
                return cupChallengeFive;
            }
        }

        private static DefeatCompetitorChallengeConfig cupChallengeSix;
        public static DefeatCompetitorChallengeConfig CupChallengeSix
        {
            get
            {
                if (cupChallengeSix == null && Values != null)
                {
                    cupChallengeSix = (DefeatCompetitorChallengeConfig)Values.GetEnumItem("06fe8656946b1c049a709996015e546f");
                }
                return cupChallengeSix;
            }
        }

        /// <summary>
        /// Exposes the serialized icon read-only, so callers cannot replace it on the shared asset.
        /// </summary>
        public Sprite Icon => icon;
    }
}
