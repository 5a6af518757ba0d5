/*
 * Holds only a serialized Image reference and has no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace Pelsara.LaneRacers.UI.Widgets 
{
    public class CurrencyWidget : MonoBehaviour
    {
        [SerializeField] private Image image;
    }
}
