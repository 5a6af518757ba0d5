/*
 * Switches the scene's ambience to the assigned AmbienceSettings when the player enters the block
 * holding this trigger.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Blocks;

namespace Pelsara.LaneRacers.Ambience
{
    public class AmbienceTrigger : PlayerEnterBlockTrigger
    {
        #region Fields

        /**************************************************/
        [Inject]
        private AmbienceService ambienceService;

        /**************************************************/
        public AmbienceSettings AmbienceSettings;

        #endregion

        #region Methods

        /**************************************************/
        protected override void HandleTriggerEvent()
        {
            // If AmbienceSettings is not assigned, ApplySettings only logs a warning and leaves
            // the scene unchanged.
            ambienceService.ApplySettings(AmbienceSettings);
        }

        #endregion
    }
}
