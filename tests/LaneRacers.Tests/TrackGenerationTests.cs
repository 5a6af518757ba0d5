/*
 * Tests that the track generator turns track settings and a difficulty row into blocks, opponents
 * and start slots, and that the track manager in the Game scene joins the spawned blocks end to
 * end. Each test opens a fresh data folder, some overriding resources with the JSON constants here
 * (settings, a second theme's assets manager and library, a difficulty sheet, a patched asset
 * registry). Each then loads the scene, so the services the generator reads are registered before
 * it is built directly. The constructor clears the engine and the service locator, so no scene or
 * service carries over between tests.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Sheets;
using Pelsara.LaneRacers.TrackGeneration;
using Start;
using UnityEngine;
using Xunit;

namespace LaneRacers.Tests
{
    /// <summary>
    /// Track generation from the race controller's track settings and the difficulty sheet,
    /// and the track manager laying the blocks end to end. The services come from the Game scene.
    /// </summary>
    public class TrackGenerationTests
    {
        /// <summary>
        /// Six city blocks (27 s at 4.5 s a block) of straights, pickups on every second one, three or four
        /// opponents on four start slots each with its own banding.
        /// </summary>
        private const string Settings = "{ '$type': 'Pelsara.LaneRacers.TrackGeneration.TrackSettings', 'Duration': 27, 'pickupFrequency': 0.5," +
            " 'themes': [ { 'Theme': 'CaliforniaCity', 'percentage': 1 } ]," +
            " 'blockTypes': [ 0, 1, 0, 0, 0 ], 'MinAiCount': 3, 'MaxAiCount': 5," +
            " 'StartPositions': [ { 'Offset': 0 }, { 'Offset': 1 }, { 'Offset': 2 }, { 'Offset': 3 } ]," +
            " 'BandingConfigs': [ 'Banding0', 'Banding1', 'Banding2', 'Banding3' ], 'VehicleConfigs': [ 'Enums/cea4a0925c632b44dbca0e4e00e04bc9' ] }";

        /// <summary>
        /// The scene's track assets manager with a forest library too, whose transition piece is the start block.
        /// </summary>
        private const string TwoThemes = "{ '$type': 'GameObject', 'name': 'TrackAssetsManager', 'active': false, 'components': [ {" +
            " '$type': 'Pelsara.LaneRacers.Blocks.TrackAssetsManager', 'blocksResources': [" +
            " { 'Theme': 'CaliforniaCity', 'Resource': { 'guid': '5c1e0bd2a9f14a4c8e6d3b7f0a2c9e41' } }," +
            " { 'Theme': 'CaliforniaForest', 'Resource': { 'guid': 'forest' } } ] } ] }";

        /// <summary>
        /// A library whose Transition names the start block, so entering this theme reuses that
        /// piece; its only content block is a straight.
        /// </summary>
        private const string Forest = "{ '$type': 'Pelsara.LaneRacers.Blocks.BlocksLibrary', 'Ambience': [], 'StartBlock': 'StartBlock'," +
            " 'FinishBlock': 'FinishBlock', 'Transition': 'StartBlock', 'UniqueBlocks': [], 'BlockContent': [ { 'gameplayBlock': 'StraightBlock' } ]," +
            " 'ChallengePool': 'ChallengePool' }";

        public TrackGenerationTests()
        {
            // xUnit builds a new instance for every test, so this reset runs before each one;
            // without it, services registered by one test's scene load would still be found by the
            // next.
            Engine.Reset();
            ServiceLocator.Instance.RemoveAll();
        }

        [Fact]
        public void ALaterRunRacesOnATrackGeneratedFromTheTrackSettingsWithItsBlocksJoinedEndToEnd()
        {
            using (DataFolder.Game())
            {
                // One step after the load lets the scene build and place the track before the
                // track manager is read.
                Session.LoadLaterRun();
                Runner.Step();

                TrackManager track = ServiceLocator.Instance.GetInstance<TrackManager>();
                Block block = track.CurrentStartLine.GetComponentInParent<Block>();
                List<string> names = new List<string> { block.name };
                float end = float.MinValue;
                // The walk follows each block's exit to the block connected there and stops at the
                // first exit with no connection, so the last block visited is the end of the laid
                // track.
                for (BlockConnection exit = block.GetConnection(block.IsForwardConnected); exit.Connection != null; exit = block.GetConnection(block.IsForwardConnected))
                {
                    // Joined ends must meet within a centimetre, or the cars would cross a gap or
                    // overlap.
                    Assert.True(Vector3.Distance(exit.WorldPosition, exit.Connection.WorldPosition) < 0.01f);
                    // The z of each exit must rise, so the blocks run one way along the track and
                    // none folds back.
                    Assert.True(exit.WorldPosition.z > end, "each block leads on from the one before");
                    end = exit.WorldPosition.z;
                    // The next block is the owner of the other end of the connection.
                    block = exit.Connection.Parent;
                    names.Add(block.name);
                }

                // Tracks/TrackSettings: 18 s is four blocks; the finish block is not counted in the length.
                Assert.Equal(new[] { "StartBlock(Clone)", "StraightBlock(Clone)", "StraightBlock(Clone)", "FinishBlock(Clone)" }, names);
                // The walk's last block must be the one holding the finish line, so no block lies
                // past the finish.
                Assert.Same(block, track.CurrentFinishLine.GetComponentInParent<Block>());
                // The end is the z at which the finish block is joined, so TrackLength, matched to
                // three decimals, stops where the finish block begins.
                Assert.Equal(end, track.TrackLength, 3);
            }
        }

        [Fact]
        public void BlockCountComesFromDurationAndDifficultySharesWithPickupsOnEveryNthBlock()
        {
            // Settings is stored as Tests/Settings in this folder and loaded back as a
            // TrackSettings asset below.
            using (DataFolder.Game("Tests/Settings", Settings))
            {
                GameScene.Load();
                TrackSettings settings = Resources.Load<TrackSettings>("Tests/Settings");
                // Row 2 of the difficulty sheet is the hard row.
                TrackDefinition hard = new TrackGenerator().GenerateNewTrack(settings, DifficultySheet.Instance[2]);

                // Half medium, half hard of six: three each, the start block taking one and the finish block the last.
                Assert.Equal(6, hard.Blocks.Count);
                Assert.Equal(3, hard.Blocks.Count(block => block.Difficulty == Difficulty.Medium));
                Assert.Equal(3, hard.Blocks.Count(block => block.Difficulty == Difficulty.Hard));
                // With pickupFrequency 0.5, blocks 1 and 3 of the six carry pickups; the start
                // block at 0 and the finish block at 5 carry none.
                Assert.Equal(new[] { false, true, false, true, false, false }, hard.Blocks.Select(block => block.ShouldSpawnPickups));

                // 14 s is three blocks; half of three truncates to one medium and one hard, leaving no middle block.
                settings.Duration = 14;
                TrackDefinition shortMedium = new TrackGenerator().GenerateNewTrack(settings, DifficultySheet.Instance[1]);
                Assert.Equal(new[] { "StartBlock", "FinishBlock" }, shortMedium.Blocks.Select(block => block.Block.name));
            }
        }

        [Fact]
        public void AShareTooSmallForOneBlockOfTheCountGivesNoBlockOfThatDifficulty()
        {
            // One record with easy 0.1 and medium 0.9: of six blocks, 0.1 × 6 = 0.6 truncates to
            // no easy block.
            string sheet = "{ '$type': 'Pelsara.LaneRacers.Sheets.DifficultySheet', 'records': [ { 'name': 'Small', 'easyBlocks': 0.1, 'mediumBlocks': 0.9, 'carLevel': '1' } ] }";
            using (DataFolder.Game("Tests/Settings", Settings, "DifficultySheet", sheet))
            {
                GameScene.Load();
                TrackSettings settings = Resources.Load<TrackSettings>("Tests/Settings");
                // Generation has random choices, so twenty tracks are made to check that none of
                // them gets an easy block.
                for (int i = 0; i < 20; i++)
                {
                    TrackDefinition track = new TrackGenerator().GenerateNewTrack(settings, DifficultySheet.Instance[0]);
                    Assert.DoesNotContain(track.Blocks, block => block.Difficulty == Difficulty.Easy);
                }
            }
        }

        [Fact]
        public void ANewThemeIsEnteredThroughATransitionPairThatUsesNoBlockOfTheCount()
        {
            string registry;
            using (DataFolder game = DataFolder.Game())
            {
                // The default registry is read from a first folder and an entry for guid 'forest'
                // is put in front, so the forest resource in TwoThemes resolves to Blocks/Forest
                // in the second folder.
                registry = File.ReadAllText(Path.Combine(game.Path, "ResourceAssetRegistry.json"))
                    .Replace("\"registryEntries\": [", "'registryEntries': [ { 'guid': 'forest', 'path': 'Blocks/Forest' },");
            }

            // The settings split the track evenly between the city and forest themes.
            using (DataFolder.Game("Tests/Settings", Settings.Replace("'percentage': 1 }", "'percentage': 0.5 }, { 'Theme': 'CaliforniaForest', 'percentage': 0.5 }"),
                "Scene/TrackAssetsManager", TwoThemes, "Blocks/Forest", Forest, "ResourceAssetRegistry", registry))
            {
                GameScene.Load();
                TrackDefinition track = new TrackGenerator().GenerateNewTrack(Resources.Load<TrackSettings>("Tests/Settings"), DifficultySheet.Instance[0]);

                // Blocks 0 to 2 are city, 3 on forest: the old theme's exit piece, then the new one's reversed.
                Assert.Equal(new[] { "StartBlock", "StraightBlock", "StraightBlock", "StraightBlock", "StraightBlock", "StartBlock", "StraightBlock", "FinishBlock" },
                    track.Blocks.Select(block => block.Block.name));
                // Of the transition pair, the first piece is laid forward and the second reversed.
                Assert.Equal(new[] { true, false }, track.Blocks.Skip(4).Take(2).Select(block => block.IsForward));
                // The eight blocks less the two of the transition pair leave the six that the 27 s
                // duration gives.
                Assert.Equal(6, track.Blocks.Count(block => block.Difficulty == Difficulty.Easy));
            }
        }

        [Fact]
        public void OpponentsTakeConsecutiveStartSlotsWrappingRoundEachWithTheBandingOfItsSlot()
        {
            using (DataFolder.Game("Tests/Settings", Settings))
            {
                GameScene.Load();
                TrackSettings settings = Resources.Load<TrackSettings>("Tests/Settings");
                // Over the runs these gather the opponent counts seen and the slot each track's
                // first opponent took.
                HashSet<int> counts = new HashSet<int>();
                HashSet<float> firstSlots = new HashSet<float>();
                for (int run = 0; run < 60; run++)
                {
                    TrackDefinition track = new TrackGenerator().GenerateNewTrack(settings, DifficultySheet.Instance[0]);
                    counts.Add(track.AI.Length);
                    firstSlots.Add(track.AI[0].StartPosition.Offset);
                    for (int i = 0; i < track.AI.Length; i++)
                    {
                        // Each opponent takes the slot after the one before, wrapping over the
                        // four slots: a first opponent at 2 with four opponents gives 2, 3, 0, 1.
                        Assert.Equal((track.AI[0].StartPosition.Offset + i) % 4, track.AI[i].StartPosition.Offset);
                        // Banding configs are listed in slot order in Settings, so each opponent's
                        // banding name ends in its slot offset.
                        Assert.Equal("Banding" + track.AI[i].StartPosition.Offset, track.AI[i].BandingConfig.name);
                    }
                }

                // MaxAiCount is not reached: three or four opponents.
                Assert.Equal(new[] { 3, 4 }, counts.OrderBy(count => count));
                // In sixty runs each of the four slots was chosen first at least once, so the
                // first slot is not fixed.
                Assert.Equal(4, firstSlots.Count);
            }
        }
    }
}
