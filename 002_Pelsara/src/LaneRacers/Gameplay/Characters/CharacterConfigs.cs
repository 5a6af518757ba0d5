/*
 * Asset of character configs that returns a random entry (integer Random.Range excludes Count, so
 * any index from 0 to Count-1) or the first config of a body type, or null.
 */
using Pelsara.Framework.Enums;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Pelsara.LaneRacers.Gameplay.Characters
{
    [CreateAssetMenu(menuName = "Character/Configurations", fileName = "CharacterConfigurations")]
    public class CharacterConfigs : Enum<CharacterConfig>
    {
        public CharacterConfig GetRandomCharacter()
        {
            return this[Random.Range(0, Count)];
        }

        public CharacterConfig GetCharacter(Graphics.Character.BodyType bodyType)
        {
            return Values.FirstOrDefault(i => i.BodyType == bodyType);
        }
    }
}
