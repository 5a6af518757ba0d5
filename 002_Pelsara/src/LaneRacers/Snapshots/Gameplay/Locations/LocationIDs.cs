/*
 * A creatable asset subclass of Enum over LocationID, listed first in the LocationIDs menu.
 */
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Gameplay.Locations {

  [CreateAssetMenu(fileName = "LocationIDs", menuName = "LocationIDs/LocationIDs", order = 0)]
  public class LocationIDs : Enum<LocationID> {

  }
}
