/*
 * Holds per-character data and creates it lazily. Get returns the stored entry for a config, or
 * appends a new one that starts from that config's default outfit.
 */
using System;
using Pelsara.LaneRacers.Gameplay.Characters;

namespace Pelsara.LaneRacers.Metagame
{
    [Serializable]
    public class CharacterDataCollection : ItemCollection<CharacterData>
    {
        public CharacterDataCollection()
        {
        }

        public CharacterData Get(CharacterConfig characterConfig)
        {
            for (int i = 0; i < Collection.Count; i++)
            {
                CharacterData data = Collection[i];
                // Matches on CharacterId alone, so each config has at most one entry created
                // through Get.
                if (data.CharacterId == characterConfig)
                {
                    return data;
                }
            }

            CharacterData newData = new CharacterData();
            newData.CharacterId = characterConfig;

            // Stores the result of DefaultOutfit.Clone() rather than the DefaultOutfit object.
            // Name and Locale keep their defaults.
            newData.CharacterOutfit = characterConfig.DefaultOutfit.Clone();

            Collection.Add(newData);

            return newData;
        }
    }
}
