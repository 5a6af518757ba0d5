/*
 * Two-state switch built on a Slider. A click flips the value between 0 and 1, tints the
 * background to match and raises OnChange with the new state.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class ToggleSwitch : MonoBehaviour, IPointerClickHandler
{
	[SerializeField] private Image background;
	[SerializeField] private Color onColor;
	[SerializeField] private Color offColor;

	private Slider slider;
	public event Action<bool> OnChange;


	private void Awake()
	{
		slider = GetComponent<Slider>();
	}

	public bool On
	{
		// Reads as on only when the slider sits at 1. Only the setter recolours the background, so
		// moving the slider directly leaves the colour unchanged.
		get { return Mathf.Approximately(slider.value, 1f); }
		set
		{
			background.color = value ? onColor : offColor;
			slider.value = value ? 1f : 0f;
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		On = !On;
		OnChange?.Invoke(On);
	}
}
