/*
 * Classifies a CSV character as normal text, a separator or encapsulation.
 */
namespace Pelsara.Framework.Helpers.CommaSeperatedValues
{
	public enum CharType
	{
		Normal,
		Seperator,
		Encapsulation
	}
}
