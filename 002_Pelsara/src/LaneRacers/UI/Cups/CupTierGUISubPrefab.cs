/*
 * Wraps a CupTierGUI sub-prefab. It forwards pulses and can move the spawned instance and all its
 * children to a chosen layer.
 */
using Pelsara.Framework.Attributes;
using Pelsara.Framework.SubPrefab;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Cups
{
  public class CupTierGUISubPrefab : SubPrefab<CupTierGUI>
  {
    [SerializeField]
    private bool updateLayer = false;
    
    [SerializeField, HideIf("updateLayer", false)]
    private int targetLayerIndex;

    public void Pulse()
    {
      Instance.Pulse();
    }

    public override void OnInstantiate()
    {
      base.OnInstantiate();

      if (updateLayer)
      {
        Instance.gameObject.SetLayerRecursive(targetLayerIndex);
      }
    }
  }
}
