using System;
using UnityEngine;

namespace Pelsara.Framework.Attributes
{
	/// <summary>
	/// Marks an array or list whose elements belong one each to the values of an enum, in the
	/// enum's order, so the inspector labels each element with its value. It has no effect at run
	/// time.
	/// </summary>
	public class EnumAsIndexAttribute : PropertyAttribute
	{
		public EnumAsIndexAttribute(Type enumType)
		{
			this.EnumType = enumType;
		}

		public Type EnumType { get; private set; }
	}
}
