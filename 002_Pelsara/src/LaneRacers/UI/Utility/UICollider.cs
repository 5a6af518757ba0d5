/*
 * Invisible graphic that accepts every raycast, so it is a hit area that draws no mesh.
 */
namespace Pelsara.LaneRacers.UI.Utility
{
  using UnityEngine;
  using UnityEngine.UI;

  public class UICollider : Graphic
  {
    public override bool Raycast(Vector2 sp, Camera eventCamera)
    {
      return true;
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
      vh.Clear();
    }
  }
}
