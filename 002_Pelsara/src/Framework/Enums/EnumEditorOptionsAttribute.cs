using UnityEngine;

namespace Pelsara.Framework.Enums
{
	/// <summary>
	/// Tells the inspector how to draw an enum item field. It has no effect at run time.
	/// </summary>
	public class EnumEditorOptionsAttribute : PropertyAttribute
	{
		public EnumEditorOptionsAttribute()
		{
		}

		public EnumEditorOptionsAttribute(EnumDrawType drawType)
		{
			this.DrawType = drawType;
		}

		public EnumDrawType DrawType { get; private set; }

		public bool ShowFindReferencesButton { get; set; } = true;

		public bool ShowAddButton { get; set; } = true;
	}
}
