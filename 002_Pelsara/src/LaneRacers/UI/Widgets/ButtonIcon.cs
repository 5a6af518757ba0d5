/*
 * Icons a button can show, from upgrade to spin token.
 */
namespace Pelsara.LaneRacers.UI.Widgets {
	public enum ButtonIcon
	{
		None,
		Upgrade,
		Visuals,
		SoftCurrency,
		CardCurrency,
		Advertisement,
		SpinToken
	}
}
