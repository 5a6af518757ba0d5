namespace Pelsara.Localizations
{
	/// <summary>
	/// Used to add custom paramters to the localized values
	/// Useful for things that are numerized
	/// </summary>
	public delegate object LocalizationParameterDelegate();
}
