namespace Pelsara.Framework.UserInterface.Utilities
{
	using UnityEngine;

	/// <summary>
	/// <see cref="MonoBehaviour"/> utility that activates the game object when a window is shown.
	/// See <see cref="IOnWindowShow"/>.
	/// </summary>
	public class ActivateOnShow : MonoBehaviour, IOnWindowShow
	{
		#region Methods

		/// <summary>
		/// Only the show event activates the object. Nothing here deactivates it again when the
		/// window is hidden.
		/// </summary>
		public void OnWindowShow()
		{
			this.gameObject.SetActive( true );
		}

		#endregion
	}
}
