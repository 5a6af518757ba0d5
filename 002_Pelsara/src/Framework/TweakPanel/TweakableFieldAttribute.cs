using System;

namespace Pelsara.Framework.TweakPanel
{
	/// <summary>
	/// Shows the field's or property's value in the tweak panel.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class TweakableFieldAttribute : Attribute
	{
		public TweakableFieldAttribute(TweakFlag flags = TweakFlag.Default)
		{
			Flags = flags;
		}

		public TweakFlag Flags { get; private set; }
	}
}
