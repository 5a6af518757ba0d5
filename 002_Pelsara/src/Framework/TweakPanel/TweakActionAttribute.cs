using System;

namespace Pelsara.Framework.TweakPanel
{
	/// <summary>
	/// Makes a parameterless method a button of the tweak panel; the panel refreshes its values
	/// after running it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class TweakActionAttribute : Attribute
	{
	}
}
