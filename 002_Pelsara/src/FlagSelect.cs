/*
 * Fills a snapping scroll list with the selectable locales. Both callbacks given to SetItems copy
 * the indexed locale's title into a label, and only the second also stores that locale in
 * SelectedLocale.
 */
using System.Linq;
using Pelsara.LaneRacers.UI.PlayerLabels;
using Scripts.UI.Widgets;
using TMPro;
using UnityEngine;

public class FlagSelect : MonoBehaviour
{
    [SerializeField] private UiScrollRectSnap scrollRectSnap;
    [SerializeField] private TextMeshProUGUI selectedItemText;

    public Locale SelectedLocale;

    private void Start()
    {
        var locales = Locales.GetSelectableLocales();
        // Cast throws if any locale does not implement ITitleAndImage, and ToList makes that
        // happen here in Start.
        var localeItems = locales.Cast<UiScrollRectSnap.ITitleAndImage>().ToList();
        scrollRectSnap.SetItems(localeItems,
            index => { selectedItemText.text = locales[index].GetTitle(); },
            index =>
            {
                SelectedLocale = locales[index];
                selectedItemText.text = SelectedLocale.GetTitle();
            });
    }
}
