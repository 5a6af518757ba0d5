/*
 * Asset-backed enum of Perk entries, created from the Enum/Perks menu.
 */
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.Perks
{
  [CreateAssetMenu(menuName = "Enum/Perks")]
  public class Perks : Enum<Perk>
  {
  }
}
