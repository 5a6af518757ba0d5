/*
 * Debug overlay that draws each racer's progress as small squares rising up the screen, one column
 * per vehicle. The player is drawn at column 0 and each AI vehicle in the following column, 8
 * pixels apart. Blue marks race distance. Vehicles with a RubberBandingController also get red for
 * target distance and yellow for corrected race position. All distances are divided by track
 * length plus 1000, so finishing the track does not reach the top.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.AI;
using UnityEngine;

namespace Pelsara.LaneRacers.Debugging
{
    public class PlayersPositionVisualizer : MonoBehaviour
    {
        [Inject]
        private RaceController raceController;
        [Inject]
        private TrackManager   trackManager;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
        }

        private void OnGUI()
        {
            RenderVehicleTrackPosition(raceController.PlayerVehicle, 0);
            for (int aiVehicleIndex = 0; aiVehicleIndex < raceController.AiVehicles.Count; aiVehicleIndex++)
            {
                RenderVehicleTrackPosition(raceController.AiVehicles[aiVehicleIndex], aiVehicleIndex + 1);
            }
        }

        private void RenderVehicleTrackPosition(Vehicle vehicle, int index)
        {
            // Column offset, passed on as the x parameter; for example, the second AI vehicle
            // (index 2) gets y = 16 and a square at x = 17.
            float y = index * 8;
            float height = Screen.height;

            // The incoming GUI color is saved here and restored at the end, so other OnGUI drawing
            // is unaffected.
            Color currentColor = GUI.color;

            Rect locationRect = GetPositionRect(vehicle, y, height, GetRaceProgress(vehicle));
            GUI.color = Color.blue;
            GUI.DrawTexture(locationRect, Texture2D.whiteTexture);

            // For AI vehicles, also display the rubber banding stuff
            RubberBandingController rubberBandingController = vehicle.GetComponent<RubberBandingController>();
            if (rubberBandingController != null)
            {
                // Target distance
                locationRect = GetPositionRect(vehicle, y, height,
                    rubberBandingController.GetTargetDistance() / (trackManager.TrackLength + 1000f));

                GUI.color = Color.red;
                GUI.DrawTexture(locationRect, Texture2D.whiteTexture);

                // Corrected distance
                locationRect = GetPositionRect(vehicle, y, height,
                    rubberBandingController.CorrectedRacePosition / (trackManager.TrackLength + 1000f));

                GUI.color = Color.yellow;
                GUI.DrawTexture(locationRect, Texture2D.whiteTexture);
            }

            GUI.color = currentColor;
        }

        private Rect GetPositionRect(Vehicle vehicle, float x, float height, float distance)
        {
            Rect locationRect = new Rect();
            locationRect.width = 6;
            locationRect.height = 6;

            locationRect.x = x + 1;
            // Progress 0 puts the square at the bottom, at height - 5. With a screen height of
            // 1000 and progress 0.5, y = 1000 - 6 - 500 + 1 = 495. On a 4000-unit track, a race
            // distance of 4000 gives progress 0.8.
            locationRect.y = height - locationRect.height - distance * height + 1;

            return locationRect;
        }

        private float GetRaceProgress(Vehicle vehicle)
        {
            return vehicle.PositionController.RaceDistance / (trackManager.TrackLength + 1000f);
        }
    }
}
