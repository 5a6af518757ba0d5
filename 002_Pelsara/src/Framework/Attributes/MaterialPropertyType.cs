namespace Pelsara.Framework.Attributes
{
	/// <summary>
	/// Kinds of shader property a MaterialPropertyAttribute can offer.
	/// </summary>
	public enum MaterialPropertyType
	{
		Float,
		Range
	}
}
