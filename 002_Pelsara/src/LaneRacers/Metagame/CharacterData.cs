/*
 * Serializable record of one character's name, locale, config and outfit, as created and looked up
 * by CharacterDataCollection.
 */
using System;
using UnityEngine;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.Sheets;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.UI.PlayerLabels;

namespace Pelsara.LaneRacers.Metagame
{
    [Serializable]
    public class CharacterData
    {
        public string Name;
        public Locale Locale;
        public CharacterConfig CharacterId;
        public CharacterOutfit CharacterOutfit;

        public CharacterData()
        {
        }
        public override string ToString()
        {
            // Prints only the config and the outfit, in the form "[ config, outfit]".
            return "[ " + CharacterId + ", " + CharacterOutfit + "]";
        }
    }
}
