/*
 * Reapplies the chosen sorting layer and order to one renderer every frame, in edit mode as well
 * as play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OverrideSortingLayer : MonoBehaviour {

	[SerializeField] private string sortingLayer;
	[SerializeField] private int sortingOrder;
	[SerializeField] private Renderer renderObject;

	private void Update() {
		renderObject.sortingLayerName = sortingLayer;
		renderObject.sortingOrder = sortingOrder;
	}
}
