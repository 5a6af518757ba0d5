/*
 * Applies one AmbienceSettings asset through an AmbienceService when the object starts.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Ambience
{
    /// <summary>
    /// Because of ExecuteInEditMode, Start also runs in the editor, so the preset's look can be
    /// seen outside play mode.
    /// </summary>
    [ExecuteInEditMode]
    public class AmbiencePreset : MonoBehaviour
    {
        #region Fields

        /**************************************************/
        public AmbienceService ambienceService;

        /**************************************************/
        public AmbienceSettings ambienceSettings;

        #endregion

        #region Methods

        /**************************************************/
        private void Start()
        {
            // Both references must be assigned. If either is missing, nothing is applied.
            if (ambienceService != null && ambienceSettings != null)
            {
                ambienceService.ApplySettings(ambienceSettings);
            }
        }

        #endregion
    }
}
