using UnityEngine;

namespace Pelsara.Framework.Attributes
{
	/// <summary>
	/// Draws a string field as a choice among the shader properties of the object's material that
	/// have one of the given types. It has no effect at run time.
	/// </summary>
	public class MaterialPropertyAttribute : PropertyAttribute
	{
		public MaterialPropertyAttribute(params MaterialPropertyType[] types)
		{
			this.Types = types;
		}

		public MaterialPropertyType[] Types { get; private set; }
	}
}
