/*
 * After all Update calls each frame, turns this object so its forward axis points at the main
 * camera's position.
 */
using Pelsara.LaneRacers.UI.Generic;
using TMPro;
using UnityEngine;

namespace Pelsara.LaneRacers.Utility
{
    public class Billboard : MonoBehaviour 
    {
        private void LateUpdate()
        {
            transform.LookAt(Camera.main.transform.position);
        }
    }
}
