/*
 * Horizontal carousel that snaps a ScrollRect to whole grid cells. SetItems rebuilds one button
 * per item, sizes the content so the normalized scroll position maps linearly to a cell index, and
 * wires each button to settle on itself. Drag events drive a small state machine. Update scales
 * each button by its distance from the current scroll point and reports the hovered index while
 * dragging or idle. Once a fling slows below a threshold, it picks the nearest cell and eases
 * toward it. Hover and selection callbacks receive cell indices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Scripts.UI.Widgets
{
	[RequireComponent(typeof(ScrollRect))]
	public class UiScrollRectSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler
	{
		private const float SNAP_DETECTION_SPEED = 150f;
		private const float SNAP_SETTLE_SPEED = 8f;
		private const float FADEOUT_DISTANCE = 600f;

		[SerializeField] private GridLayoutGroup gridLayoutGroup;
		[SerializeField] private SnapToButton cellPrefab;

		private ScrollRect scrollRect;
		private Vector2 gridCellSize;

		private int gridCells;
		private State movementState;
		private Vector2 target;
		private List<SnapToButton> buttons;

		private Action<int> itemHoverAction;
		private Action<int> itemSelectedAction;
		private float calculatedContentWidth;

		private void Awake()
		{
			scrollRect = GetComponent<ScrollRect>();
			// SetItems and Update rely on this cell size, so Awake must have run first.
			gridCellSize = gridLayoutGroup.cellSize;
		}

		public void SetItems(List<ITitleAndImage> items, Action<int> itemHover, Action<int> itemSelected)
		{
			itemHoverAction = itemHover;
			itemSelectedAction = itemSelected;

			//destroy!
			int childrenCount = gridLayoutGroup.transform.childCount;

			for (int i = childrenCount - 1; i >= 0; --i)
			{
				GameObject.Destroy(gridLayoutGroup.transform.GetChild(i).gameObject);
			}

			buttons = new List<SnapToButton>();

			for (int i = 0; i < items.Count; i++)
			{
				ITitleAndImage image = items[i];

				var button = Instantiate(cellPrefab, gridLayoutGroup.transform, false);
				button.SetValues(image.GetTitle(), image.GetTexture());

				// Destroyed children stay under the parent until the end of the frame, so new
				// buttons are moved to the front in item order rather than left after them.
				button.transform.SetSiblingIndex(i);
				buttons.Add(button);
			}

			// Item 0 always maps to target 0, so it does not matter that gridCells still holds the
			// previous count here; this also reports index 0 as selected.
			SettleTo(0);

			//recalculate content size
			gridCells = buttons.Count;
			// The first cell sits at offset 0, so n cells need (n-1) widths, e.g. 5 cells of 200
			// give 800.
			calculatedContentWidth = (gridCells - 1) * gridCellSize.x;

			RectTransform content = scrollRect.content.GetComponent<RectTransform>();
			content.sizeDelta = new Vector2(calculatedContentWidth, content.sizeDelta.y);

			for (int i = 0; i < buttons.Count; i++)
			{
				SnapToButton button = buttons[i];
				var childPosition = i;
				// The copy gives each listener its own index; capturing the loop variable would
				// hand every listener the value from the end of the loop.
				button.onClick.AddListener(() => { SettleTo(childPosition); });
			}
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			movementState = State.TouchActive;
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			movementState = State.FindingSettlePoint;
		}

		private void SettleTo(int item)
		{
			// VERY rough approximation that total drag length of one item is approx. 1/n (where n is number of items - 1)
			float pageLength = gridCells > 1 ? 1f / (gridCells - 1) : 0f;
			// The target is a normalized position, e.g. 5 items give a page length of 0.25, so
			// item 2 settles at 0.5.
			target = new Vector2(item * pageLength, 0);
			movementState = State.Settling;

			itemSelectedAction?.Invoke(item);
		}

		private int IndexForCurrentScrollOffset()
		{
			// relative position
			float relativeStart = (gridCells - 1) * scrollRect.horizontalNormalizedPosition;

			// rounding to account for small inaccuracies
			int index = Mathf.RoundToInt(relativeStart);

			// Rounds (n-1) times the normalized position to the nearest cell, e.g. 5 cells at 0.6
			// give 2.4, hence 2; the clamp covers elastic overscroll beyond 0 and 1.
			if (index < 0)
				index = 0;
			if (index > gridCells - 1)
				index = gridCells - 1;

			return index;
		}

		private void Update()
		{
			//update scale acording to distance to the middle
			float distanceFromMiddle = calculatedContentWidth * scrollRect.horizontalNormalizedPosition;

			// The scroll offset in content units is compared with each cell's offset i times the
			// cell width; the centred cell gets 0, and one 600 units away gets 1.
			for (int i = 0; i < buttons.Count; i++)
			{
				float distance = Math.Abs(i * gridCellSize.x - distanceFromMiddle);
				float visualDistance = distance / FADEOUT_DISTANCE;

				var button = buttons[i];
				button.UpdateVisuals(visualDistance);
			}


			if (movementState == State.TouchActive || movementState == State.Stationary)
			{
				itemHoverAction?.Invoke(IndexForCurrentScrollOffset());
				return;
			}

			// While dragging or idle only the hover index is reported, and no snapping happens.
			var scrollVelocity = scrollRect.velocity;

			// still in movement
			if (Math.Abs(scrollVelocity.x) > SNAP_DETECTION_SPEED)
			{
				// Waits until the horizontal fling drops to 150 units per second or less before
				// snapping.
				return;
			}

			scrollRect.velocity = Vector2.zero;

			// new target?
			if (movementState == State.FindingSettlePoint)
			{
				// SettleTo switches the state to Settling, so the settle cell is chosen only once
				// per release.
				SettleTo(IndexForCurrentScrollOffset());
			}

			// do the approximation!
			if (Math.Abs(target.x - scrollRect.normalizedPosition.x) < 0.001)
			{
				// Within 0.001 of the target the position is set exactly and the carousel becomes
				// stationary, which ends the easing.
				scrollRect.normalizedPosition = target;
				movementState = State.Stationary;
			}
			else
			{
				// Each frame covers a fraction of 8 times the frame time of the remaining gap,
				// about 0.13 at 60 fps.
				scrollRect.normalizedPosition = Vector2.Lerp(scrollRect.normalizedPosition, target,
					SNAP_SETTLE_SPEED * Time.deltaTime);
			}
		}

		private enum State
		{
			Stationary,
			TouchActive,
			FindingSettlePoint,
			Settling,
		}

		public interface ITitleAndImage
		{
			string GetTitle();
			Texture2D GetTexture();
		}
	}
}
