/*
 * Prerequisite met only when the player's spin token amount equals requiredAmount exactly, so with
 * 2 required both 1 and 3 tokens fail. Services are injected in Awake.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.PlayerSaveData;
using UnityEngine;

namespace Pelsara.LaneRacers.Tutorials {
public class SpinTokenCountPrerequisite : TutorialPreRequisite {
    [Inject] private BasePlayerDataService playerDataService;
    [SerializeField] private int requiredAmount;

    private void Awake() {
        ServiceInjector.InjectInto(this);
    }

    public override bool PreRequisitesMet() {
        return playerDataService.PlayerData.SpinTokens.Amount == requiredAmount;
    }
}
}
