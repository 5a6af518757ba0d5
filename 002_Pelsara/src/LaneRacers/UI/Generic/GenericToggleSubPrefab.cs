/*
 * Sub-prefab for a GenericToggle. After the base instantiation, it moves the instance to first
 * sibling so it comes first in draw and layout order.
 */
using Pelsara.Framework.SubPrefab;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Generic
{
    public class GenericToggleSubPrefab : SubPrefab<GenericToggle>
    {
        #region SubPrefab
        public override void OnInstantiate()
        {
            base.OnInstantiate();

            this.Instance.transform.SetAsFirstSibling();
        }
        #endregion 
    }
}
