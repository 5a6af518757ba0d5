/*
 * Holds the optional Animation that ComicPlayerWindow plays after instancing a comic.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class ComicPlayer : MonoBehaviour
    {
        public Animation Animation;
    }
}
