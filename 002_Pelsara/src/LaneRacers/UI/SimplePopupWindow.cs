/*
 * A reusable message popup opened through the window service. Static Show closes any open popup,
 * opens a fresh one, sets its text and configures up to two buttons. Each button runs its stored
 * action and then closes the popup. The window with the SimplePopupWindow ID must carry this
 * component on the same GameObject as its Window.
 */
using System;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI
{
  public class SimplePopupWindow : MonoBehaviour
  {
    [SerializeField]
    private TextMeshProUGUI messageText;
    [SerializeField]
    private Button continueButton;
    [SerializeField]
    private TextMeshProUGUI continueButtonText;
    [SerializeField]
    private Button cancelButton;
    [SerializeField]
    private TextMeshProUGUI cancelButtonText;

    private Action onContinueButtonClick;
    private Action onCancelButtonClick;

		private void Awake()
		{
      continueButton.onClick.AddListener(OnContinueButtonClick);
      cancelButton.onClick.AddListener(OnCancelButtonClick);
		}

		private void OnDestroy()
		{
			// Removes all listeners on destroy, undoing the two listeners added in Awake.
			continueButton.onClick.RemoveAllListeners();
			cancelButton.onClick.RemoveAllListeners();
		}

		public void SetupMessage(string content)
		{
			messageText.text = content;
		}

		public void SetupButtons(string continueButtonLabel, Action continueAction,  string cancelButtonLabel = "", Action cancelAction = null)
		{
			// A button is hidden only when both its label and its action are empty; for example,
			// ("OK", null) still shows an OK button.
			if (string.IsNullOrEmpty(continueButtonLabel) && continueAction == null)
      {
        continueButton.gameObject.SetActive(false);
      }
      else
      {
        continueButtonText.text = continueButtonLabel;
        onContinueButtonClick = continueAction;
        continueButton.gameObject.SetActive(true);
      }

			if (string.IsNullOrEmpty(cancelButtonLabel) && cancelAction == null)
			{
        cancelButton.gameObject.SetActive(false);
			}
			else
			{
				cancelButtonText.text = cancelButtonLabel;
				onCancelButtonClick = cancelAction;
				cancelButton.gameObject.SetActive(true);
			}
    }

    private void OnContinueButtonClick()
    {
      // The action runs while the popup is still open, and Hide follows.
      onContinueButtonClick.Dispatch();
      Hide();
    }

    private void OnCancelButtonClick()
    {
      onCancelButtonClick.Dispatch();
      Hide();
    }

		public static void Show(string content)
		{
			Show(content, string.Empty, null);
		}

    public static void Show(string content, string confirmButtonText, Action onConfirmButtonClick, string onCancelButtonLabel = "", Action onCancelButtonClick = null)
    {
			// Closing first means a new message replaces any popup that is already open.
			Hide();
			SimplePopupWindow window = OpenWindow();
      window.SetupMessage(content);
      window.SetupButtons(confirmButtonText, onConfirmButtonClick, onCancelButtonLabel, onCancelButtonClick);
		}

		public static void Hide()
    {
      // Static methods have no instance to inject into, so the window service is fetched from the
      // service locator on each call.
      var windowService = ServiceLocator.Instance.GetInstance<IWindowService>(true);
      windowService.Close(WindowID.SimplePopupWindow);
    }

    private static SimplePopupWindow OpenWindow()
    {
      var windowService = ServiceLocator.Instance.GetInstance<IWindowService>(true);
      Window window = (Window)windowService.Open(WindowID.SimplePopupWindow);
      return window.GetComponent<SimplePopupWindow>();
    }
  }
}
