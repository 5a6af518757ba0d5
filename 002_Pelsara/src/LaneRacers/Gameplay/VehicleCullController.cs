/*
 * Hides the vehicle's renderers while its current track block is inactive and shows them again
 * once the block becomes active. The renderers start visible at race start.
 */
namespace Pelsara.LaneRacers.Gameplay
{
	using Blocks;

	/// <summary>
	/// Handles Culling the vehicle if it's off camera
	/// </summary>
	public class VehicleCullController : BaseVehicleController
	{
		private bool isNotCulled = false;

		/// <inheritdoc />
		public override void OnRaceStart()
		{
			base.OnRaceStart();
			SetCullState(true);
		}

		/// <inheritdoc />
		public override void OnUpdate()
		{
			base.OnUpdate();
			bool isWithinVisableBlock = IsWithinVisableBlock();
			// isNotCulled caches the last applied state, so SetRenderersVisible runs only when
			// visibility actually changes, not every frame.
			if(isWithinVisableBlock != isNotCulled)
			{
				SetCullState(isWithinVisableBlock);
			}
		}

		private void SetCullState(bool newCullState)
		{
			Vehicle.VisualsController.SetRenderersVisible(newCullState);
			isNotCulled = newCullState;
		}

		private bool IsWithinVisableBlock()
		{
			BlockTrack currentTrack = Vehicle.PositionController.CurrentTrack;
			return currentTrack.Block.IsBlockActive;
		}
	}
}
