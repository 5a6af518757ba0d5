/*
 * Shows the qualifying challenge panel when it is toggled on. It activates the object, sets up the
 * challenge widget, and then scales the content up to full size.
 */
using DG.Tweening;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.UI.Widgets;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Cups
{
  public class QualifyingChallengeGUIController : MonoBehaviour
  {
    [Inject]
    private BasePlayerDataService playerDataService;

    [Inject]
    private CupsService cupsService;

    [SerializeField]
    private Transform contentTransform;

    [SerializeField]
    private QualifyingChallengeGUI qualifyingChallengeGUI;

    private void Awake()
    {
      ServiceInjector.InjectInto(this);
    }
    
    public void Toggle(bool isActive)
    {
      gameObject.SetActive(isActive);
      
      if (isActive)
      {
        qualifyingChallengeGUI.Setup();
        Show();
      }
    }
    
    private void Show()
    {
      // Tweens from the content's current scale up to 1 over half a second, with an overshooting
      // ease.
      contentTransform.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack);
    }
  }
}
