/*
 * Contract for a collectable's configuration: rarity, localization key and cup reward id, plus a
 * settable level lock and lock type. It also gives the duplicate cost, creates a snapshot preview
 * and picks a random reward config by rarity.
 */
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.Metagame.RewardWheel;
using Pelsara.LaneRacers.UI.Widgets;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.Metagame {
	public interface ICollectableConfig {

		Rarity Rarity { get; }

		string LocalizationKey { get; }

		LevelLockType LevelLockType { get; set; }

		int LevelLock { get; set; }

		CupID CupRewardId { get; }

		int GetDuplicateCost(Collectable collectable);

		void CreatePreview(SnapshotImage snapshot);

		RewardConfig GetRandomConfigByRarity();
	}
}
