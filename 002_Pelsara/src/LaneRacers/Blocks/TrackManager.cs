using System.Collections.Generic;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Ambience;
using Pelsara.LaneRacers.Audio;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.TrackGeneration;
using UnityEngine;
using Events = Pelsara.LaneRacers.Events;

namespace Pelsara.LaneRacers.Blocks
{
	/// <summary>
	/// Controls how the gameplay blocks are initialized and activated at runtime.
	/// </summary>
	public class TrackManager
	{
		#region ----- Properties -----

		/// <summary>
		/// The total length of the track.
		/// </summary>
		public float TrackLength { get; private set; }

		public StartLine CurrentStartLine
		{
			get
			{
				return currentStartLine;
			}
		}

		public FinishLine CurrentFinishLine
		{
			get
			{
				return currentFinishLine;
			}
		}

		#endregion



		#region ----- Backingfields -----

		private const float DISABLE_BLOCK_DELAY = 1f;

		private readonly List<Block> blocks = new List<Block>();

		[Inject]
		private AmbienceService ambienceService;
		[Inject]
		private IEventTracker globalDispatcher;
		private Vehicle playerVehicle;
		private StartLine currentStartLine;
		private FinishLine currentFinishLine;

		#endregion



		#region ----- Constructor/Destructor -----

		/// <summary>
		/// Initializes a new instance of the <see cref="TrackManager"/> class.
		/// </summary>
		public TrackManager()
		{
			ServiceInjector.InjectInto(this);
			globalDispatcher.Listen<Events.PlayerVehicleInitEvent>(PlayerVehicleInitEvent);
		}

		#endregion



		#region ----- Methods -----

		/// <summary>
		/// Initializes the track with the given track definition.
		/// </summary>
		/// <param name="definition">The definition that holds all the track initialization information.</param>
		public void InitializeTrack(TrackDefinition definition)
		{
			DestroyAllBlocks();

			TrackLength = 0;

			// A random starting offset varies which challenge groups are chosen each time while
			// keeping neighbouring blocks on consecutive indices.
			int offsetIndex = Random.Range(0, definition.Blocks.Count);

			for(var i = 0; i < definition.Blocks.Count; i++)
			{
				Block block = InitializeBlock(definition.Blocks[i], offsetIndex);

				// The first block counts toward the length, the last block does not, and the
				// middle blocks all count.
				if(i == 0)
				{
					currentStartLine = block.GetComponentInChildren<StartLine>(true);
					block.tag = "StartBlock";
					TrackLength += block.Track.GetLaneLength(TrackLane.Center);
				}
				else if(i == definition.Blocks.Count - 1)
				{
					currentFinishLine = block.GetComponentInChildren<FinishLine>(true);
					block.tag = "FinishBlock";
				}
				else
				{
					TrackLength += block.Track.GetLaneLength(TrackLane.Center);
				}

				offsetIndex++;
			}

			// The event is sent only after every block is placed and the start and finish lines
			// are set.
			globalDispatcher.Dispatch(this, new Events.TrackGeneratedEvent());
		}

		/// <summary>
		/// Initializes the block given from the track block definition.
		/// </summary>
		/// <param name="definition">The track block definition.</param>
		/// <param name="offsetIndex">The offset index to apply to the challenge selection.</param>
		/// <returns>The created track block.</returns>
		private Block InitializeBlock(BlockDefinition definition, int offsetIndex)
		{
			Block gameplayBlock = Object.Instantiate(definition.Block);

			gameplayBlock.IsForwardConnected = definition.IsForward;

			// Every block after the first is placed by snapping it onto the last block already in
			// the list, so blocks must be created in track order.
			if(blocks.Count > 0)
			{
				ConnectToPreviousBlock(gameplayBlock, blocks[blocks.Count - 1], definition.IsForward);
			}

			gameplayBlock.VisualsBlockPrefab = definition.Content;

			if(definition.AmbientKeyReference != null)
			{
				MusicTrackTrigger musicTrigger = gameplayBlock.gameObject.AddComponent<MusicTrackTrigger>();
				musicTrigger.AmbientKeyReference = definition.AmbientKeyReference;
			}

			if(definition.AmbienceSettings != null)
			{
				AmbienceTrigger ambientTrigger = gameplayBlock.gameObject.AddComponent<AmbienceTrigger>();
				ambientTrigger.WaitForPlayState = false;
				ambientTrigger.AmbienceSettings = definition.AmbienceSettings;
			}

			if(gameplayBlock.Challenges != null)
			{
				BlockChallenges challenges = gameplayBlock.Challenges;

				challenges.SelectChallenge(definition.Difficulty, offsetIndex);
				challenges.ShouldSpawnPickups = definition.ShouldSpawnPickups;
				challenges.ChallengePool = definition.ChallengePool;
			}

			// Blocks start disabled and are activated only near the player.
			gameplayBlock.DisableBlock();

			blocks.Add(gameplayBlock);

			return gameplayBlock;
		}

		/// <summary>
		/// Called when the player vehicle has been initialized, and start listening to its events.
		/// </summary>
		/// <param name="data">The event data containing the vehicle from the initialization.</param>
		private void PlayerVehicleInitEvent(Events.PlayerVehicleInitEvent data)
		{
			if(playerVehicle != null)
			{
				playerVehicle.Dispatcher.ReleaseAll(this);
			}

			playerVehicle = data.vehicle;
			playerVehicle.Dispatcher.Listen<Events.VehicleChangeBlockEvent>(PlayerChangedBlockEvent);
			// Everything is disabled first so that only the blocks around the player's current
			// block end up active.
			DeactivateAllBlocks();
			ActivateAroundBlock(playerVehicle.PositionController.CurrentTrack.Block);
		}

		/// <summary>
		/// Called when the player changes block in the gameplay.
		/// </summary>
		/// <param name="data">The event data containing the information of the event dispatched from the player vehicle.</param>
		private void PlayerChangedBlockEvent(Events.VehicleChangeBlockEvent data)
		{
			ActivateAroundBlock(data.Current, DISABLE_BLOCK_DELAY);
		}

		/// <summary>
		/// Disables all blocks apart from the one where the player is currently in, and the ones around it.
		/// </summary>
		/// <param name="block">The current block the player is at.</param>
		/// <param name="disableDelay">The delay for disabling the previous block.</param>
		private void ActivateAroundBlock(Block block, float disableDelay = 0)
		{
			// Activate the hull part of the block
			int index = blocks.IndexOf(block);

			// IndexOf gives -1 for a block not in this track, which would fail here.
			blocks[index].ActivateBlock();

			// Disable the blocks before with a delay so it disappears behind.
			int prev = index - 1;

			// For the first block the previous one wraps around to the last block.
			if(prev < 0)
			{
				prev = blocks.Count + prev;
			}

			blocks[prev].DisableBlock(disableDelay);

			// Enable blocks after, until the culling type is met
			var occludes = false;

			// Blocks ahead are enabled up to and including the first occluding block, or to the
			// end of the track.
			while(index < blocks.Count - 1 && !occludes)
			{
				index++;

				blocks[index].ActivateBlock();

				occludes = blocks[index].CullingType == CullingType.Occluding;
			}
		}

		/// <summary>
		/// Disables all blocks in the track.
		/// </summary>
		private void DeactivateAllBlocks()
		{
			for(int i = 0; i < blocks.Count; i++)
			{
				blocks[i].DisableBlock();
			}
		}

		/// <summary>
		/// Destroys all existing blocks.
		/// </summary>
		private void DestroyAllBlocks()
		{
			// Blocks are removed from the back so the indices stay valid while removing.
			for(int i = blocks.Count - 1; i >= 0; i--)
			{
				blocks[i].DisableBlock();
				Object.Destroy(blocks[i].gameObject);
				blocks.RemoveAt(i);
			}
		}

		/// <summary>
		/// Connects the current block to the previous one given the forward flag.
		/// </summary>
		/// <param name="current">The current block given.</param>
		/// <param name="previous">The block to connect with.</param>
		/// <param name="forward">Is the block forward.</param>
		private void ConnectToPreviousBlock(Block current, Block previous, bool forward)
		{
			var previousPieceReversed = previous.IsForwardConnected;
			BlockConnection previousConnection = previous.GetConnection(previousPieceReversed);
			BlockConnection currentConnection = current.GetConnection(!forward);

			Vector3 previousConnectionDirection;

			Vector3 currentConnectionDirection = currentConnection.WorldRotation * Vector3.forward;

			// When both blocks run the same way their connection directions are compared as they
			// are, and otherwise the previous direction is reversed.
			if(forward == previousPieceReversed)
			{
				previousConnectionDirection = previousConnection.WorldRotation * Vector3.forward;
			}
			else
			{
				previousConnectionDirection = previousConnection.WorldRotation * Vector3.back;
			}

			float previousAngleTan = Mathf.Atan2(previousConnectionDirection.x, previousConnectionDirection.z);
			float currentAngleTan = Mathf.Atan2(currentConnectionDirection.x, currentConnectionDirection.z);

			// The difference is found in radians and then converted to degrees, with the sign
			// flipped so the rotation lines the current block up with the previous one.
			float deltaAngle = Mathf.DeltaAngle(previousAngleTan, currentAngleTan) * -Mathf.Rad2Deg;

			current.transform.rotation *= Quaternion.AngleAxis(deltaAngle, Vector3.up);
			// Position is set after rotation, because rotating moves the connection point.
			current.transform.position += previousConnection.WorldPosition - currentConnection.WorldPosition;

			previousConnection.Connection = currentConnection;
		}

		#endregion
	}
}
