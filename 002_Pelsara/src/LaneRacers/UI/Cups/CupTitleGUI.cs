/*
 * Shows the active cup's name and its tier medal, refreshing both each time the window shows and
 * doing nothing when no cup is active. Setting a tier goes through the tier sub-prefab and then
 * re-renders the camera by switching it off for one frame. The tier widget is exposed so other
 * windows can drive it directly.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Routines;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.Localizations;
using TMPro;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Cups
{
  public class CupTitleGUI : MonoBehaviour, IOnWindowShow
  {
    public CupTierGUISubPrefab CupTierGuiSubPrefab => cupTierGUI;

    [SerializeField]
    private CupTierGUISubPrefab cupTierGUI;

    [SerializeField]
    private TextMeshProUGUI cupTitleText;

    [SerializeField]
    private Camera camera;

    private static ServiceReference<BasePlayerDataService> playerDataService = new ServiceReference<BasePlayerDataService>();
    private static ServiceReference<CupsService> cupsService = new ServiceReference<CupsService>();

    private void Awake()
    {
      // The title text starts visible.
      ShowText();
    }

    public void OnWindowShow()
    {
      RefreshUI();
    }

    public void ShowText(bool visible = true)
    {
      cupTitleText.gameObject.SetActive(visible);
    }

    public void RefreshUI()
    {
      if (!cupsService.Reference.HasActiveCup()) return;

      var tier = playerDataService.Reference.PlayerData.CupData.Tier;
      // Tier is the saved integer index, which CupTierGUI resolves to a league.
      SetTier(tier);

      cupTitleText.text = Localization.Localize(playerDataService.Reference.PlayerData.CupData.Config.Name, true, null);
    }

    // If the rotation of some of our children change, we need to re-render this camera
    // for our mesh renderer to update.
    public void ForceCameraRender()
    {
      camera.enabled = false;
      // The camera is turned back on one frame later, so it stays off for exactly that frame.
      Routine.WaitForNumberOfFrames(1, () => camera.enabled = true);
    }

    public void SetTier(int tier)
    {
      cupTierGUI.Instance.SetTier(tier);
      ForceCameraRender();
    }

    public void Pulse()
    {
      cupTierGUI.Pulse();
    }
  }
}
