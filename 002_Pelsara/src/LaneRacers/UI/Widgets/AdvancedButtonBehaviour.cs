/*
 * Button view that can show an optional icon, a text label, an alert marker and a highlight, and
 * it runs in the editor too. Every part is optional and null-checked, so one prefab can omit any
 * of them. SetButtonIcon either hides the icon area or sizes, pivots, scales and offsets the icon
 * from the sprite.
 */
using Pelsara.LaneRacers.UI.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI.Widgets
{
	[ExecuteInEditMode]
	public class AdvancedButtonBehaviour : ButtonBehaviour 
	{
		[SerializeField] private TextMeshProUGUI text;
		[SerializeField] private Image icon;
		[SerializeField] private GameObject iconContainer;
		[SerializeField] private GameObject alertContainer;
		[SerializeField] private GameObject highlightContainer;
		[SerializeField] private LayoutElement iconSpacer;

		public void SetButtonIcon(Sprite sprite, Vector2 nudge, Vector2 scale)
		{
			// Without an Image or a sprite, both the icon container and its layout spacer are
			// hidden, which removes the icon's space from the layout.
			if (icon == null || sprite == null)
			{
				if (iconSpacer != null)
				{
					iconSpacer.gameObject.SetActive(false);
				}

				if (iconContainer != null)
				{
					iconContainer.SetActive(false);
				}

				return;
			}

			icon.sprite = sprite;
			icon.SetNativeSize();
			
			RectTransform iconRectTransform = icon.GetComponent<RectTransform>();
			
			Vector2 imageSize = iconRectTransform.sizeDelta;

			// SetNativeSize makes sizeDelta the sprite size divided by pixelsPerUnit, so
			// multiplying back gives the size in sprite pixels.
			imageSize *= icon.pixelsPerUnit;

			Vector2 iconPivot = icon.sprite.pivot;
			// The sprite pivot is in pixels, so dividing gives a normalized pivot: a 100x50 sprite
			// with its pivot at (50, 25) gives (0.5, 0.5).
			Vector2 adjustedPivot = new Vector2(iconPivot.x / imageSize.x, iconPivot.y / imageSize.y);
			
			iconRectTransform.pivot = adjustedPivot;
			iconRectTransform.sizeDelta = new Vector2(iconRectTransform.sizeDelta.x * scale.x, iconRectTransform.sizeDelta.y * scale.y);
			// The nudge is added to the current position, so each call moves the icon again by the
			// same amount.
			iconRectTransform.anchoredPosition += nudge;
			
			if (iconContainer != null)
			{
				iconContainer.SetActive(true);
			}
			
			if (iconSpacer != null)
			{
				iconSpacer.gameObject.SetActive(true);
			}
		}

		public void SetButtonText(string buttonText)
		{
			if (text != null)
			{
				text.text = buttonText;
			}
		}

		public void SetAlertActive(bool isActive)
		{
			if (alertContainer != null)
			{
				alertContainer.SetActive(isActive);
			}
		}

		public override void SetHighlightActive(bool isActive)
		{
			if (highlightContainer != null)
			{
				highlightContainer.SetActive(isActive);
			}
		}
	}
}
