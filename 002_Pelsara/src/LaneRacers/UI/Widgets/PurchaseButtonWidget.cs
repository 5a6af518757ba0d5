/*
 * Purchase button with a label and one cost slot per ButtonIcon value. Each slot's Text sits
 * inside a holder object that is shown or hidden as a whole. The usual order is to call
 * DisableAllCosts and then AddCost for each currency the price uses.
 */
using Pelsara.Framework.Attributes;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace Pelsara.LaneRacers.UI.Widgets 
{
    /// <summary>
    /// RequireComponent ensures the Button that Awake fetches exists.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class PurchaseButtonWidget : MonoBehaviour 
    {
        [SerializeField] private Text text;
        /// <summary>
        /// Indexed by the integer value of ButtonIcon, and null entries mean that icon has no slot.
        /// </summary>
        [EnumAsIndex(typeof(ButtonIcon))]
        [SerializeField] private Text[] costTexts;
        private Button button;

        private void Awake() 
        {
            button = GetComponent<Button>();
        }

        public void AddListener(UnityAction action)
        {
            button.onClick.AddListener(action);
        }

        public void SetButtonText(string buttonText)
        {
			if (text != null)
			{
				text.text = buttonText;
			}
        }

        public void SetInteractable(bool isInteractable)
        {
			button.interactable = isInteractable;
        }

        public void DisableAllCosts()
        {
            for (int i = 0; i < costTexts.Length; i++)
            {
                if (costTexts[i] != null)
                {
                    // Hides the parent holder, so the icon that goes with the amount is hidden
                    // too.
                    costTexts[i].transform.parent.gameObject.SetActive(false);
                }
            }
        }

        public void AddCost(ButtonIcon icon, int amount)
        {
            Text recievedText = costTexts[(int)icon];

			// Icons without a slot are ignored, so the cost is not shown.
			if (recievedText == null) 
			{
				return;
			}

            GameObject costHolder = recievedText.transform.parent.gameObject;

            recievedText.text = amount.ToString();
            costHolder.SetActive(true);
        }
    }
}
