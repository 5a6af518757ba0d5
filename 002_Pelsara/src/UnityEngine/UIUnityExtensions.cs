namespace UnityEngine
{
	using Pelsara.Framework.UserInterface;

	/// <summary>
	/// This class contains extensions for Unity objects.
	/// </summary>
	public static class UIUnityExtensions
	{
		#region Methods

		/// <summary>
		/// Extension method for transform parenting that supports propagation of the list of windows a game object has been added to.
		/// </summary>
		public static void SetWindowParent(this Transform transform, Transform parent, bool worldPositionStays = false)
		{
			// The parent has to be set before the window lookup, because GetComponentInParent
			// starts from the parent passed in. A null parent throws on the next line.
			transform.SetParent(parent, worldPositionStays);

			var parentWindow = parent.GetComponentInParent<Window>();
			if (parentWindow == null)
			{
				// When the object is not placed under any window, it is only re-parented and no
				// window callbacks fire.
				return;
			}

			// The true argument includes inactive children, so objects that are hidden now still
			// learn which window owns them.
			foreach (var initializedWindow in transform.GetComponentsInChildren<IOnWindowInitialized>(true))
			{
				initializedWindow.OnWindowInitialized(parentWindow);
			}
		}

		#endregion
	}
}
