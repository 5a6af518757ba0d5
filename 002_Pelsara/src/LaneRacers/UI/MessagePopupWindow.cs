/*
 * Queues PopupMessage events and shows them one at a time in a popup window, opening that window
 * unless a message blocks it. A message can wait for another window to be shown, slow game time
 * while visible, and be dismissed by tapping anywhere, by a listed swipe, or by a screen button
 * laid over a copy of a real UI button. Dismissing runs the message's close actions, restores
 * time, forwards the click to the real button, and then shows the next queued message or closes
 * the window.
 */
using System.Collections;
using System.Collections.Generic;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using Pelsara.Framework.Time;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Analytics.Events;
using Pelsara.LaneRacers.Audio;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.InputSystem;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.Localizations;
using Scripts.Utility;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI
{
	/// <summary>
	/// Controls the popup message window that appears on top
	/// of other windows.
	/// </summary>
	public class MessagePopupWindow : MonoBehaviour, IOnWindowInitialized, IOnWindowShown
	{
		private const string FINGER_TAPPING_ANIMATION_STATE = "FingerTapping";

		[Inject] private IEventTracker dispatcher;
		[Inject] private IWindowService windowService;
		[Inject] private ITimeScaleController timeScaleController;
		[Inject] private TouchService touchService;

		[SerializeField] private TextMeshProUGUI popupText;

		[SerializeField] private GameObject tapToContinueMessage;

		[SerializeField] private GameObject background;

		[SerializeField] private GameObject messageContainer;

		[SerializeField] private GameObject duplicateContainer;

		[SerializeField] private Material maskMaterial;

		[SerializeField] private float timeScaleLerpTime = 0.33f;

		[SerializeField] private Button screenButton;
		private RectTransform screenButtonTransform;
		/// <summary>
		/// Layout of the screen button captured at initialization and restored before fitting it
		/// over a target button, since the full-screen fallback overwrites these anchors.
		/// </summary>
		private Vector2 originalAnchoredPosition;
		private Vector2 originalAnchorMax;
		private Vector2 originalAnchorMin;

		[SerializeField] private RectTransform tappingFingerContainer;

		[SerializeField] private Animator tappingFingerAnimator;

		[SerializeField] private Button genericButton;

		private Queue<PopupMessage> messageQueue = new Queue<PopupMessage>();

		private PopupMessage currentMessage;
		/// <summary>
		/// Copy of the target button inside duplicateContainer; it is non-null only while the
		/// current message has a ContinueButton, which is what makes Update keep it aligned.
		/// </summary>
		private Transform buttonTransform;

		public void OnWindowInitialized(Window window)
		{
			ServiceInjector.InjectInto(this);
			dispatcher.Listen<PopupMessage>(OnPopupMessageEvent);
			screenButton.onClick.AddListener(OnContinueClick);
			screenButtonTransform = (RectTransform) screenButton.transform;
			genericButton.onClick.AddListener(OnGenericClick);
			originalAnchoredPosition = screenButtonTransform.anchoredPosition;
			originalAnchorMax = screenButtonTransform.anchorMax;
			originalAnchorMin = screenButtonTransform.anchorMin;
		}

		private void OnPopupMessageEvent(PopupMessage message)
		{
			// Every message is queued, but the window opens only if it is not already active. A
			// message that arrives while another is displayed waits for that one to be dismissed,
			// and a blocking message waits until the window is opened some other way.
			messageQueue.Enqueue(message);
			if (isActiveAndEnabled == false && message.BlockAutoPopup == false)
			{
				windowService.Open(WindowID.PopupMessageWindow, false);
			}
		}

		public void OnWindowShown()
		{
			ShowNextMessage();
		}

		private void ShowNextMessage()
		{
			messageContainer.SetActive(false);
			tappingFingerContainer.gameObject.SetActive(false);
			
			// Only peeked: a message that waits for another window stays queued until that
			// window's shown event fires.
			PopupMessage message = messageQueue.Peek();
			if (message.ActivateOnWindowShown != null)
			{
				message.ActivateOnWindowShown.GetWindow().OnShownEvent += OnDelegateWindowShown;
			}
			else
			{
				ShowMessage();
			}
		}

		private void OnDelegateWindowShown(IWindow obj)
		{
			StartCoroutine(ShowNextFrame());
		}

		private IEnumerator ShowNextFrame()
		{
			// Waits until the end of the frame after the other window is shown, then rechecks the
			// queue before dequeuing.
			yield return new WaitForEndOfFrame();

			if (messageQueue.Count <= 0)
			{
				yield break;
			}

			PopupMessage message = messageQueue.Peek();
			ShowMessage();
			if (message.ActivateOnWindowShown != null)
			{
				message.ActivateOnWindowShown.GetWindow().OnShownEvent -= OnDelegateWindowShown;
			}
		}
		
		private void ShowMessage()
		{
			messageContainer.SetActive(false);
			tappingFingerContainer.gameObject.SetActive(false);
			
            currentMessage = messageQueue.Dequeue();
			// With an empty key the text container stays hidden, so only the buttons and
			// background appear.
			if (currentMessage.MessageKey.Key.Length > 0)
			{
				messageContainer.SetActive(true);

				string[] localizationSubstitutions = currentMessage.LocalizationSubstitutionStrings;
				if (localizationSubstitutions == null || localizationSubstitutions.Length <= 0)
				{
					popupText.text = (currentMessage.MessageKey.Localized);
				}
				else
				{
					popupText.text = (currentMessage.MessageKey.FormatLocalized
						(localizationSubstitutions));
				}
			}

			// A swipe-driven message gets no full-screen fallback: when there is no
			// ContinueButton, the screen button and tap hint are hidden.
			bool fallbackToDefault = true;
			if (currentMessage.ShouldWaitForSwipeInput)
			{
				touchService.OnSwipeDirectionEvent += OnInputEvent;
				fallbackToDefault = false;
			}

			
			InitializeContinueButton(currentMessage, fallbackToDefault);
			
			// The generic button dismisses without forwarding a click to any target button.
			genericButton.gameObject.SetActive(currentMessage.CanTapAnywhere);
			if (currentMessage.CanTapAnywhere)
			{
				tapToContinueMessage.SetActive(true);
			}
			background.SetActive(true);

			// Time is only ever slowed. A TimeScale of 0.5 lerps to half speed, while 1 or more
			// leaves time as it is.
			if (currentMessage.TimeScale < 1f)
			{
				timeScaleController.LerpCurrentTimeScaleTo(currentMessage.TimeScale, timeScaleLerpTime);
			}
		}

		private void DestroyDuplicate()
		{
			for (int i = duplicateContainer.transform.childCount - 1; i >= 0; i--)
			{
				Destroy(duplicateContainer.transform.GetChild(i).gameObject);
			}
		}
		
		private void InitializeContinueButton(PopupMessage message, bool fallbackToDefault)
		{
			DestroyDuplicate();
			buttonTransform = null;

			if (currentMessage.ContinueButton != null)
			{
				Button button = TutorialButton.FindButton(currentMessage.ContinueButton);
				RectTransform buttonRectTransform = (RectTransform)button.transform;
                // Passing true keeps the copy's world position, so it sits exactly over the
                // original inside the popup.
                GameObject instance = Instantiate(buttonRectTransform.gameObject, duplicateContainer.transform, true);
				buttonTransform = instance.transform;

				UpdateScreenButtonTransform(buttonRectTransform);

				screenButton.gameObject.SetActive(true);
				tapToContinueMessage.SetActive(false);

				if (currentMessage.ShowFinger)
				{
					tappingFingerContainer.gameObject.SetActive(true);
					tappingFingerAnimator.Play(FINGER_TAPPING_ANIMATION_STATE);
				}
			}
			else
			{
				// Without a target button, the screen button is stretched over its whole parent
				// with a centered pivot.
				screenButtonTransform.pivot = Vector2.one / 2;
				screenButtonTransform.anchoredPosition = Vector2.zero;
				screenButtonTransform.anchorMax = Vector2.one;
				screenButtonTransform.anchorMin = Vector2.zero;

				screenButton.gameObject.SetActive(fallbackToDefault);
				
				tappingFingerContainer.gameObject.SetActive(false);
                tapToContinueMessage.SetActive(fallbackToDefault);
			}
		}

		private void Update()
		{
			if (buttonTransform == null) return;
			// The copy and the screen button are re-synced only when the target transform reports
			// hasChanged.
			if (currentMessage.ContinueButton.transform.hasChanged == false) return;

			Transform origin = currentMessage.ContinueButton.transform;
			buttonTransform.position = origin.position;
			buttonTransform.rotation = origin.rotation;
			buttonTransform.localScale = origin.localScale;

			UpdateScreenButtonTransform((RectTransform)currentMessage.ContinueButton.transform);
		}

		private void UpdateScreenButtonTransform(RectTransform rectTransform)
		{
			// The captured anchors are restored first, then the pivot, world position and rect
			// size are copied from the target, so the screen button covers it exactly.
			screenButtonTransform.anchoredPosition = originalAnchoredPosition;
			screenButtonTransform.anchorMax = originalAnchorMax;
			screenButtonTransform.anchorMin = originalAnchorMin;

			screenButtonTransform.pivot = rectTransform.pivot;
			screenButtonTransform.position = rectTransform.position;
			screenButtonTransform.sizeDelta = new Vector2(rectTransform.rect.width, rectTransform.rect.height);
		}

		private void OnInputEvent(SwipeDirection input)
		{
			// Only swipes listed in ContinueSwipeInput dismiss the message; other directions are
			// ignored.
			if (currentMessage.ContinueSwipeInput != null && System.Array.Exists(currentMessage.ContinueSwipeInput, s => s == input))
			{
				OnContinueClick();
			}
		}

		private void OnGenericClick()
		{
			HandleClick();
		}

		private void OnContinueClick()
		{
			// Captured before HandleClick, which can show the next message and replace
			// currentMessage.
			GameObject current = currentMessage.ContinueButton;
			
			HandleClick();

			if (current != null)
			{
				Button button = TutorialButton.FindButton(current);

				if (button != null)
				{
					// Sends a synthetic pointer click to the real button, so a tap on the overlay
					// still triggers it.
					PassOnButtonPress(button);
				}
			}
		}

		private void HandleClick()
		{
			if (currentMessage.ActionsOnClosePopup != null)
			{
				foreach (CustomAction action in currentMessage.ActionsOnClosePopup)
				{
					action.Invoke();
				}
			}
			
			DestroyDuplicate();

			if (currentMessage.ShouldWaitForSwipeInput)
			{
				touchService.OnSwipeDirectionEvent -= OnInputEvent;
			}
			
			// The window closes only when nothing is queued; otherwise, after time is restored,
			// the next message reuses the open window.
			if (messageQueue.Count == 0)
			{
				windowService.Close(WindowID.PopupMessageWindow, false);
			}

			if (currentMessage.TimeScale < 1f)
			{
				timeScaleController.LerpTimeScale(currentMessage.TimeScale, 1.0f, timeScaleLerpTime);
			}

			if (messageQueue.Count > 0)
			{
				ShowNextMessage();
			}
		}

		private void PassOnButtonPress(Button to)
		{
			PointerEventData data = new PointerEventData(EventSystem.current);
			ExecuteEvents.Execute(to.gameObject, data, ExecuteEvents.pointerClickHandler);
		}
		
		private void OnDestroy()
		{
			// Null-conditional because injection happens in OnWindowInitialized rather than Awake.
			dispatcher?.ReleaseAll(this);
		}
	}

	/// <summary>
	/// Serializable data for one popup: its text, how it is dismissed, the button it points at, and
	/// the time scale while it is shown.
	/// </summary>
	[System.Serializable]
	public class PopupMessage
	{
		public bool ShowFinger = true;
		public bool BlockAutoPopup;
		public bool CanTapAnywhere;
		public float TimeScale = 1.0f;

		public LocalizationKey MessageKey;

		public GameObject ContinueButton;

		public WindowID ActivateOnWindowShown;
		public SwipeDirection[] ContinueSwipeInput;

		public CustomAction[] ActionsOnClosePopup;

		public string[] LocalizationSubstitutionStrings;

		/// <summary>
		/// True only for a non-empty swipe list; it decides whether the swipe listener is attached
		/// and whether the full-screen fallback is suppressed.
		/// </summary>
		public bool ShouldWaitForSwipeInput => ContinueSwipeInput != null && ContinueSwipeInput.Length > 0;
	}
}
