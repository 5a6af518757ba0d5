using System;

namespace Pelsara.Framework.UserInterface
{
	/// <summary>
	/// Placed on a WindowID field to tune how its editor drawer behaves; one instance per field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class WindowIDEditorOptionsAttribute : Attribute
	{
		/// <summary>
		/// If true references to this enum item can be created
		/// </summary>
		/// <value><c>true</c> if can show as reference; otherwise, <c>false</c>.</value>
		private bool canShowAsReference = true;
		/// <summary>
		/// False keeps the drawer from offering this WindowID as a reference.
		/// </summary>
		public bool CanShowAsReference
		{
			get { return canShowAsReference; }
			set { canShowAsReference = value; }
		}
	}
}
