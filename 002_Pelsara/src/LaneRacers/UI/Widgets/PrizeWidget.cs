/*
 * Holds the inspector-assigned snapshot image, name text and diamonds object for showing one
 * prize, with no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI.Widgets
{
    public class PrizeWidget : MonoBehaviour
    {
        [SerializeField]
        public SnapshotImage snapshotImage;
        [SerializeField]
        public Text prizeName;

        [SerializeField]
        public GameObject diamondsParent;
    }
}
