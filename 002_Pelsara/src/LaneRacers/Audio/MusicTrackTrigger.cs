/*
 * When the player enters this block trigger, it hands its ambient clip to the injected
 * MusicController, which replaces any current ambient track.
 */
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Blocks;

namespace Pelsara.LaneRacers.Audio
{
    public class MusicTrackTrigger : PlayerEnterBlockTrigger
    {
        [Inject]
        private MusicController musicController;

        public AudioKeyReference AmbientKeyReference;

        protected override void HandleTriggerEvent()
        {
            musicController.PlayAmbientTrack(AmbientKeyReference);
        }
    }
}
