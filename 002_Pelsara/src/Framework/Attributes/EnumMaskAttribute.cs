using System;
using UnityEngine;

namespace Pelsara.Framework.Attributes
{
	/// <summary>
	/// Draws an int or enum field as a set of flags of the given enum, so several values can be
	/// picked at once. It has no effect at run time.
	/// </summary>
	public class EnumMaskAttribute : PropertyAttribute
	{
		public EnumMaskAttribute(Type enumType)
		{
			this.EnumType = enumType;
		}

		public Type EnumType { get; private set; }
	}
}
