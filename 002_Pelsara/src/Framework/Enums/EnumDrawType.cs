/*
 * Ways an enum field can be drawn: dropdown, as a reference, or multi-select.
 */
namespace Pelsara.Framework.Enums
{
	public enum EnumDrawType
	{
		Dropdown,
		AsReference,
		MultiDropDown
	}
}
