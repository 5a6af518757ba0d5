/*
 * Base for operators that track the player vehicle.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Routines;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Camera
{
    public abstract class VehicleCameraOperator : BaseCameraOperator
    {
        [Inject] private RaceController raceController;

        /// <summary>
        /// Read through raceController on each access, so it follows the current PlayerVehicle. It
        /// works only after Initialize has run injection.
        /// </summary>
        public Vehicle Vehicle => raceController.PlayerVehicle;

        public override void Initialize(CameraController controller, CameraConfig config)
        {
            base.Initialize(controller, config);
            ServiceInjector.InjectInto(this);
        }
    }
}
