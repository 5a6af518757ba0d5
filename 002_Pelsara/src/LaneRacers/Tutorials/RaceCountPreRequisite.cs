/*
 * Prerequisite met once the player's completed race count reaches requiredRaces; with 3 required,
 * 3 or more races pass and 2 fail. Services are injected lazily on the first check instead of in
 * Awake.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.PlayerSaveData;
using UnityEngine;

namespace Pelsara.LaneRacers.Tutorials {
public class RaceCountPreRequisite : TutorialPreRequisite {
    [Inject] private BasePlayerDataService playerDataService;
    [SerializeField] private int requiredRaces;

    public override bool PreRequisitesMet() {
        if (playerDataService == null) {
            ServiceInjector.InjectInto(this);
        }
        
        return requiredRaces <= playerDataService.PlayerData.CompletedRaces;
    }
}
}
