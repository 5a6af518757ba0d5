/*
 * Shows a league tier as a medal. An optional animator receives the tier index, and every listed
 * mesh renderer receives the league's medal material. An integer tier is first turned into a
 * league ID through the player's cup data.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.PlayerSaveData;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Cups
{
  public class CupTierGUI : MonoBehaviour
  {
    /// <summary>
    /// Static, so all instances share one reference.
    /// </summary>
    private static ServiceReference<BasePlayerDataService> playerDataService = new ServiceReference<BasePlayerDataService>();

    [SerializeField]
    private MeshRenderer[] tierMeshRenderer = null;

    [SerializeField]
    private Animator tierIconAnimator;

    private bool initialized = false;

    public void SetTier(int tier)
    {
      var targetLeagueID = playerDataService.Reference.PlayerData.CupData.GetLeagueIDByIndex(tier);
      SetTier(targetLeagueID);
    }

    public void SetTier(Database.Leagues.LeagueID targetLeagueID)
    {
      // The animator is optional; without it, only the material changes.
      if (tierIconAnimator != null)
      {
        tierIconAnimator.SetInteger("Tier", targetLeagueID.LeagueTierIndex);
      }
      ApplyMaterial(targetLeagueID.LeagueMedalMaterial);
    }

    private void ApplyMaterial(Material targetMaterial)
    {
      for (int tierMeshIndex = 0; tierMeshIndex < tierMeshRenderer.Length; tierMeshIndex++)
      {
        // Assigns the shared material directly, so Unity creates no per-renderer material copy.
        tierMeshRenderer[tierMeshIndex].sharedMaterial = targetMaterial;
      }
    }

    public void Pulse()
    {
      if (tierIconAnimator != null)
      {
        tierIconAnimator.SetTrigger("Pulse");
      }
    }
  }
}
