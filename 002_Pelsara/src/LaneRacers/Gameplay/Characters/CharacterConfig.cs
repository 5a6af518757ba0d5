/*
 * Describes a playable character as a registry enum item: its base character prefab, name
 * localization key, body type, default outfit and conversation image. Static properties resolve
 * the collection and two named characters from the registry on first use, then cache them.
 */
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.Graphics.Character;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.Gameplay.Characters
{
    public class CharacterConfig : EnumItem
    {
        [SerializeField] private Character baseCharacter;
        public string NameLocalizationKey;
        public BodyType BodyType;
        public CharacterOutfit DefaultOutfit;
        [SerializeField] public Image ConversationImage;

        private static CharacterConfigs values;
        public static CharacterConfigs Values
        {
            get
            {
                if (values == null)
                {
                    values = (CharacterConfigs)EnumRegistry.GetEnum("d76193c5265ea7343855a7b5ce4f0049");
                }
                return values;
            }
        }

        private static CharacterConfig daniel;
        public static CharacterConfig Daniel
        {
            get
            {
                // Returns null without caching while Values is null, so a later read can still
                // resolve the entry.
                if (daniel == null && Values != null)
                {
                    daniel = (CharacterConfig)Values.GetEnumItem("fb540ad6393ceb744936478167cdfb35");
                }
                return daniel;
            }
        }

        private static CharacterConfig stacey;
        public static CharacterConfig Stacey
        {
            get
            {
                if (stacey == null && Values != null)
                {
                    stacey = (CharacterConfig)Values.GetEnumItem("a8170b0ae89132a4ea99487ffc848fa0");
                }
                return stacey;
            }
        }

        /// <summary>
        /// Each call clones the serialized prefab into a new object that the caller then owns.
        /// </summary>
        public Character InstantiateBaseCharacter() => Instantiate(baseCharacter);
    }
}
