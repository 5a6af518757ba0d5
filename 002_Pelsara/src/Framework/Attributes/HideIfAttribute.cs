using UnityEngine;

namespace Pelsara.Framework.Attributes
{
	/// <summary>
	/// Hides the field in the inspector while the named field of the same object holds the given
	/// value. It has no effect at run time.
	/// </summary>
	public class HideIfAttribute : PropertyAttribute
	{
		public HideIfAttribute(string fieldName, bool value)
		{
			this.FieldName = fieldName;
			this.Value = value;
		}

		/// <summary> Name of the bool field that is checked </summary>
		public string FieldName { get; private set; }

		/// <summary> The field is hidden while the checked field equals this </summary>
		public bool Value { get; private set; }
	}
}
