/*
 * Says whether an enum item is identified by a field or by a property.
 */
namespace Pelsara.Framework.Enums
{
	public enum EnumItemIdentifierType
	{
		Field,
		Property
	}
}
