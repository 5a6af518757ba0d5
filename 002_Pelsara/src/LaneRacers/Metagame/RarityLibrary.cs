/*
 * Asset type made from the Enum/Rarity create menu, built on Enum of Rarity.
 */
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame
{
    [CreateAssetMenu(menuName = "Enum/Rarity")]
    public class RarityLibrary : Enum<Rarity> { }
}
