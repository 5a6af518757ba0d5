/*
 * Shows the player vehicle's race time, rewritten on every time update event from that vehicle's
 * dispatcher.
 */
using TMPro;
using UnityEngine;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.UI.Widgets;
using Pelsara.LaneRacers.Events;

namespace Pelsara.LaneRacers.UI
{
    public class RaceTime : PlayerVehicleWidget
    {
        [SerializeField]
        private TextMeshProUGUI raceTimeText;

        protected override void NewVehicleSet(Vehicle vehicle)
        {
            // Hooked up per vehicle, so the text follows whichever vehicle the base widget sets.
            vehicle.Dispatcher.Listen<VehicleRaceTimeUpdateEvent>(this.OnRaceTimeUpdate);
        }

        private void OnRaceTimeUpdate(VehicleRaceTimeUpdateEvent obj)
        {
            // RaceTime is in seconds, converted to a TimeSpan and formatted with ToStringMMSSMM.
            this.raceTimeText.text = obj.RaceTime.ToTimeSpanFromSeconds().ToStringMMSSMM();
        }

        protected override void WindowOnOnShownEvent(IWindow obj)
        {
        }
    }
}
