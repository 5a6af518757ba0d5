/*
 * Tutorial prerequisite that passes when the VehicleData of the player's selected vehicle reports
 * enough duplicates. Services are injected in Awake, so PreRequisitesMet relies on Awake having
 * run first.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.PlayerSaveData;

namespace Pelsara.LaneRacers.Tutorials {
public class CanUpgradeCarPreRequisite : TutorialPreRequisite {
    [Inject] private BasePlayerDataService playerDataService;
    
    private void Awake() {
        ServiceInjector.InjectInto(this);
    }

    public override bool PreRequisitesMet() {
        VehicleConfig config = playerDataService.PlayerData.CurrentSelectedVehicle;
        Metagame.VehicleData data = playerDataService.PlayerData.VehicleCollection.Get(config);
        return data.HasEnoughDuplicates();
    }
}
}
