/*
 * A tweak action that saves player data at once: it marks the data dirty first, so the following
 * SaveIfDirty call has a pending change to write.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.TweakPanel;
using Pelsara.LaneRacers.PlayerSaveData;
using UnityEngine;

namespace Pelsara.LaneRacers.Tweaking
{
    [TweakableClass("General")]
    public class StorageTweaks : MonoBehaviour
    {
		private ServiceReference<BasePlayerDataService> playerDataServiceReference;

		[TweakAction]
        private void ForceSave()
        {
            playerDataServiceReference.Reference.SetDirty();
            playerDataServiceReference.Reference.SaveIfDirty();
        }
    }

}
