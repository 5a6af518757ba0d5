/*
 * Builds a new TrackDefinition at runtime from track settings and a difficulty mix. Difficulties
 * and block types are drawn from count pools that shrink with each block, and the pools, the
 * current theme's library and the definition under construction are fields that GenerateNewTrack
 * resets before use. The track is a start block, random gameplay blocks with paired transition
 * blocks wherever the theme changes, and a finish block, plus a random set of AI racers.
 */
using Pelsara.LaneRacers.Ambience;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Gameplay.AI;
using Pelsara.LaneRacers.Sheets;
using Pelsara.Framework.Core.ServiceLocator;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pelsara.LaneRacers.TrackGeneration
{
	/// <summary>
	/// This utility class is used to generate a new random track.
	/// </summary>
	public class TrackGenerator
	{
		[Inject]
		TrackAssetsManager assetManager;

		[Inject]
		AmbienceService ambienceService;

		System.Random random;
		ContentTheme currentTheme;
		List<Block> gameplayBlocks;
		BlocksLibrary blockLibrary;
		TrackDefinition trackDefinition;

		Dictionary<Difficulty, int> difficulties;
		Dictionary<BlockType, int> blockTypes;

		int pickupFrequency;

		public TrackGenerator()
		{
			ServiceInjector.InjectInto(this);

			// Not given a fixed seed, so generated tracks differ between runs.
			random = new System.Random();
			difficulties = new Dictionary<Difficulty, int>();
		}

		/// <summary>
		/// Initializes the generation settings for this generator.
		/// </summary>
		/// <param name="settings"></param>
		void InitializeGenerationSettings(TrackSettings settings, DifficultyRecord difficulty)
		{
			SetCurrentTheme(settings.GetThemeForBlock(0));
			blockTypes = settings.GetBlockTypeCounts();
			pickupFrequency = settings.GetPickupFrequency();
			int totalBlockCount = settings.TotalBlockCount;
			difficulties.Clear();

			// Fractions become counts by truncation: 8 blocks at 0.5/0.25/0.25 give 4, 2 and 2; a
			// zero count is left out so it is never drawn.
			int easyBlocks = (int)(difficulty.EasyBlocks * totalBlockCount);
			int mediumBlocks = (int)(difficulty.MediumBlocks * totalBlockCount);
			int hardBlocks = (int)(difficulty.HardBlocks * totalBlockCount);

			if (easyBlocks > 0)
			{
				difficulties.Add(Blocks.Difficulty.Easy, easyBlocks);
			}

			if (mediumBlocks > 0)
			{
				difficulties.Add(Blocks.Difficulty.Medium, mediumBlocks);
			}

			if (hardBlocks > 0)
			{
				difficulties.Add(Blocks.Difficulty.Hard, hardBlocks);
			}
		}

		void SetCurrentTheme(ContentTheme theme)
		{
			blockLibrary = assetManager.GetThemeAssets(theme);
			gameplayBlocks = blockLibrary.GetAllGameplayBlocks();
			currentTheme = theme;
		}

		/// <summary>
		/// Generates a new track definition.
		/// </summary>
		/// <returns></returns>
		public TrackDefinition GenerateNewTrack(TrackSettings settings, DifficultyRecord difficulty)
		{
			trackDefinition = ScriptableObject.CreateInstance<TrackDefinition>();

			// Must run before AddStartBlock, which needs the theme library and difficulty pool.
			InitializeGenerationSettings(settings, difficulty);

			// Generate first block and assign it to our track.
			int blockNumber = 0;

			AddStartBlock();

			trackDefinition.AI = GetAiConfigurations(settings);

			// With 8 difficulty counts the start takes one, the loop six and the finish the last
			// one, unless the block-type pool empties first.
			while (ShouldSelectNextBlock())
			{
				var theme = settings.GetThemeForBlock(blockNumber);

				if (theme != currentTheme)
				{
					// blockNumber is not advanced, so the next pass retries the same block under
					// the new theme.
					CreateThemeTransition(theme);
					continue;
				}

				// With a frequency of 3, middle blocks 0, 3, 6 and so on get pickups; 0 turns
				// pickups off and avoids a modulo by zero.
				bool shouldSpawnPickups = pickupFrequency != 0 && blockNumber % pickupFrequency == 0;
				CreateNextBlock(shouldSpawnPickups);
				blockNumber++;
			}

			{
				// Switches theme once more if the setting for the next index differs, so the
				// finish block uses that library.
				var theme = settings.GetThemeForBlock(blockNumber);

				if (theme != currentTheme)
				{
					CreateThemeTransition(theme);
				}
			}

			AddFinishBlock();

			return trackDefinition;
		}

		void AddStartBlock()
		{
			BlockDefinition block = new BlockDefinition(blockLibrary.StartBlock)
			{
				AmbientKeyReference = GetAmbientKeyReference(blockLibrary),
				AmbienceSettings = GetNextAmbienceSettings(blockLibrary),
				ChallengePool = blockLibrary.ChallengePool,
				Difficulty = GetNextDifficulty()
			};
			trackDefinition.Blocks.Add(block);
		}

		void AddFinishBlock()
		{
			BlockDefinition block = new BlockDefinition(blockLibrary.FinishBlock)
			{
				IsForward = true,
				ChallengePool = blockLibrary.ChallengePool,
				Difficulty = GetNextDifficulty()
			};
			trackDefinition.Blocks.Add(block);
		}

		void CreateThemeTransition(ContentTheme to)
		{
			// The first transition comes from the old library; the second, from the new one,
			// carries its ambient key and has IsForward false.
			trackDefinition.Blocks.Add(new BlockDefinition(blockLibrary.Transition));
			SetCurrentTheme(to);
			trackDefinition.Blocks.Add(new BlockDefinition(blockLibrary.Transition) { AmbientKeyReference = GetAmbientKeyReference(blockLibrary), IsForward = false });
		}

		void CreateNextBlock(bool shouldSpawnPickups)
		{
			var difficulty = GetNextDifficulty();
			var blockType = GetNextBlockType();

			var blockSubselection = CreateSubSelection(blockType, difficulty);

			Block gameplayBlock = null;
			if (blockSubselection.Count > 0)
			{
				// Prefers a block of the drawn type; if the library has none, any gameplay block
				// is used.
				gameplayBlock = blockSubselection[random.Next(0, blockSubselection.Count)];
			}
			else
			{
				gameplayBlock = gameplayBlocks[random.Next(0, gameplayBlocks.Count)];
			}

			// Blocks that cannot be flipped stay forward; others are forward on half the draws.
			BlockDefinition block = new BlockDefinition(gameplayBlock)
			{
				Content = blockLibrary.GetContentBlockPrefab(gameplayBlock),
				Difficulty = difficulty,
				ChallengePool = blockLibrary.ChallengePool,
				ShouldSpawnPickups = shouldSpawnPickups,
				IsForward = !gameplayBlock.CanBeFlipped() || random.Next(0, 2) == 1
			};

			trackDefinition.Blocks.Add(block);
		}

		/// <summary>
		/// Searches through all the currently available blocks, takes the ones that match criteria given and returns them.
		/// </summary>
		/// <returns>A subselection of the overall collection of blocks.</returns>
		List<Block> CreateSubSelection(BlockType type, Difficulty difficulty)
		{
			var results = new List<Block>();


			for (int i = 0; i < gameplayBlocks.Count; i++)
			{
				if (gameplayBlocks[i].Type == type)
				{
					results.Add(gameplayBlocks[i]);
				}
			}

			return results;
		}

		Difficulty GetNextDifficulty()
		{
			// Each remaining difficulty is equally likely regardless of its count: with Easy 4 and
			// Hard 1 left, each has a 1 in 2 chance.
			var result = difficulties.Keys.ElementAt(random.Next(0, difficulties.Count));
			difficulties[result]--;

			if (difficulties[result] <= 0)
			{
				difficulties.Remove(result);
			}

			return result;
		}

		BlockType GetNextBlockType()
		{
			var result = blockTypes.Keys.ElementAt(random.Next(0, blockTypes.Count));
			blockTypes[result]--;

			if (blockTypes[result] <= 0)
			{
				blockTypes.Remove(result);
			}

			return result;
		}

        AmbienceSettings GetNextAmbienceSettings(BlocksLibrary theme)
        {
            if (theme.Ambience.Length == 0)
                return null;

            return theme.Ambience[random.Next(0, theme.Ambience.Length)];
        }

        Pelsara.Framework.Audio.Library.AudioKeyReference GetAmbientKeyReference(BlocksLibrary theme)
		{
			return theme.AmbientKeyReference;
		}

		/// <summary>
		/// Gets the AI definitions
		/// </summary>
		/// <returns>The AI configuration.</returns>
		/// <param name="settings">Settings.</param>
		AIDefinition[] GetAiConfigurations(TrackSettings settings)
		{
			AIDefinition[] results;


			// The upper bound is exclusive: a minimum of 2 and maximum of 5 give 2 to 4 racers.
			int aiCount = random.Next(settings.MinAiCount, settings.MaxAiCount);

			results = new AIDefinition[aiCount];

			var startPosition = random.Next(settings.StartPositions.Length);

			for (int i = 0; i < aiCount; ++i)
			{
				// Slots are taken cyclically from a random start: with 4 slots starting at 2,
				// three racers get slots 2, 3 and 0.
				int currentPosition = startPosition % settings.StartPositions.Length;

				// BandingConfigs is indexed by the same slot, so it needs at least as many entries
				// as StartPositions; vehicle configs are picked independently and can repeat.
				results[i] = new AIDefinition()
				{
					StartPosition = settings.StartPositions[currentPosition],
					BandingConfig = settings.BandingConfigs[currentPosition],
					VehicleConfig = settings.VehicleConfigs[random.Next(0, settings.VehicleConfigs.Length)],
				};

				startPosition++;
			}

			return results;
		}

		/// <summary>
		/// Defines if we should select a next block based on the remaining blocks available in the track.
		/// </summary>
		/// <returns><c>true</c>, if next block should be selected, <c>false</c> otherwise.</returns>
		bool ShouldSelectNextBlock()
		{
			// Stops with one difficulty holding a single count, leaving it for the finish block.
			if (difficulties.Count == 1 && difficulties[difficulties.Keys.ElementAt(0)] == 1)
			{
				return false;
			}

			// We ran out of blocks to spawn
			if (blockTypes.Count == 0)
			{
				return false;
			}

			return true;
		}
	}
}
