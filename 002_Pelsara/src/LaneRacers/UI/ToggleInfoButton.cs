/*
 * Flips a flag on each click and broadcasts the new value through a static event, so listeners
 * such as VehicleInfoAnimation need no reference to the button.
 */
namespace Pelsara.LaneRacers.UI
{
  using System;
  using Pelsara.LaneRacers.UI.Generic;
  using UnityEngine;

  public class ToggleInfoButton : MonoBehaviour
  {
    public static event Action<bool> ToggleEvent;

    [SerializeField] private ButtonBehaviour buttonBehaviour;
    /// <summary>
    /// Serialized, so the inspector sets the starting value; the first click broadcasts its
    /// inverse.
    /// </summary>
    [SerializeField] private bool toggled;

    private void Awake()
    {
      this.buttonBehaviour.OnClickEvent += this.OnButtonClick;
    }

    private void OnButtonClick()
    {
      this.toggled = !this.toggled;

      if (null != ToggleEvent)
      {
        ToggleEvent(this.toggled);
      }
    }
  }
}
