/*
 * Empty MonoBehaviour with no fields, lifecycle methods or behaviour of its own.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
	public class ShopWindow : MonoBehaviour
	{

	}
}
