/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using Pelsara.LaneRacers.Metagame;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class VehicleUpgradeWindow : MonoBehaviour
    {
    }
}
