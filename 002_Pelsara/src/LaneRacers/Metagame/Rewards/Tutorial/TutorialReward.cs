/*
 * Defines a tutorial reward as a registry-backed enum item. Each item carries a win threshold, a
 * reward string and the TutorialId it belongs to, all as public fields set on the asset. Static
 * accessors look up the TutorialRewards collection and nine fixed items by key on first use and
 * cache them. Each item getter relies on Values being available.
 */
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.Tutorials;

namespace Pelsara.LaneRacers.Metagame.Rewards.Tutorial
{
    public class TutorialReward : EnumItem
    {
        /// <summary>
        /// This field stays null until the registry returns the collection, and the lookup is
        /// retried on each access until then. The explicit cast throws InvalidCastException if the
        /// key resolves to a collection of another type.
        /// </summary>
        private static TutorialRewards values;
        public static TutorialRewards Values
        {
            get
            {
                if (values == null)
                    values = (TutorialRewards)EnumRegistry.GetEnum("a3d4a9a62471374408cb309a2d730b67");

                return values;
            }
        }


        /// <summary>
        /// These are per-item caches for the nine getters below. Each stays null until its first
        /// successful lookup, then holds that instance for good.
        /// </summary>
        private static TutorialReward tutorialReward1;
        private static TutorialReward tutorialReward2;
        private static TutorialReward tutorialReward3;
        private static TutorialReward tutorialReward4;
        private static TutorialReward tutorialReward5;
        private static TutorialReward tutorialReward6;
        private static TutorialReward tutorialReward7;
        private static TutorialReward tutorialReward8;
        private static TutorialReward tutorialReward9;
        
        /// <summary>
        /// These public fields are serialized by Unity and writable by any code. Because the
        /// getters hand out one cached instance, writing a field changes what every reader sees.
        /// </summary>
        public int RequiredWins;
        public string Reward;
        
        public TutorialId TutorialId;
        
        /// <summary>
        /// All nine getters follow the same pattern. While Values is null they return null without
        /// a lookup; otherwise they look the item up once by key and keep it. A lookup that returns
        /// null is retried on the next access.
        /// </summary>
        public static TutorialReward TutorialReward1
        {
            get
            {
                if (tutorialReward1 == null && Values != null)
                    tutorialReward1 = (TutorialReward)Values.GetEnumItem("40413a4378d27144a9e5524875d2c067");

                return tutorialReward1;
            }
        }

        public static TutorialReward TutorialReward2
        {
            get
            {
                if (tutorialReward2 == null && Values != null)
                    tutorialReward2 = (TutorialReward)Values.GetEnumItem("ace47b314b91e364c9c0b364bba14760");

                return tutorialReward2;
            }
        }

        public static TutorialReward TutorialReward3
        {
            get
            {
                if (tutorialReward3 == null && Values != null)
                    tutorialReward3 = (TutorialReward)Values.GetEnumItem("0e6776c3c367022499d881f939369e2a");

                return tutorialReward3;
            }
        }

        public static TutorialReward TutorialReward4
        {
            get
            {
                if (tutorialReward4 == null && Values != null)
                    tutorialReward4 = (TutorialReward)Values.GetEnumItem("ec17aa7057ea93949b4fc02ee59c011a");

                return tutorialReward4;
            }
        }

        public static TutorialReward TutorialReward5
        {
            get
            {
                if (tutorialReward5 == null && Values != null)
                    tutorialReward5 = (TutorialReward)Values.GetEnumItem("2633bdd61967c8948b9a37b79321a663");

                return tutorialReward5;
            }
        }

        public static TutorialReward TutorialReward6
        {
            get
            {
                if (tutorialReward6 == null && Values != null)
                    tutorialReward6 = (TutorialReward)Values.GetEnumItem("040adabc6c15cc54b9ffa9b0209d83c2");

                return tutorialReward6;
            }
        }

        public static TutorialReward TutorialReward7
        {
            get
            {
                if (tutorialReward7 == null && Values != null)
                    tutorialReward7 = (TutorialReward)Values.GetEnumItem("7c6396f0ccfc9b84d9eb41b131d0c6cf");

                return tutorialReward7;
            }
        }

        public static TutorialReward TutorialReward8
        {
            get
            {
                if (tutorialReward8 == null && Values != null)
                    tutorialReward8 = (TutorialReward)Values.GetEnumItem("bbc5771aabdad6447bf49cae7f14db58");

                return tutorialReward8;
            }
        }

        /// <summary>
        /// The numbering exists only in the property names. Nothing here orders the items by
        /// RequiredWins or links an item to its neighbours.
        /// </summary>
        public static TutorialReward TutorialReward9
        {
            get
            {
                if (tutorialReward9 == null && Values != null)
                    tutorialReward9 = (TutorialReward)Values.GetEnumItem("ee3d1f6e5c212624eb8cf293aa5e7989");

                return tutorialReward9;
            }
        }
    }
}
