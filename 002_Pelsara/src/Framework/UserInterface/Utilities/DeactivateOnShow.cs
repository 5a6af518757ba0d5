namespace Pelsara.Framework.UserInterface.Utilities
{
	using UnityEngine;

	/// <summary>
	/// <see cref="MonoBehaviour"/> utility that deactivates the game object when its parent window is shown.
	/// See <see cref="IOnWindowShow"/>.
	/// </summary>
	public class DeactivateOnShow : MonoBehaviour, IOnWindowShow
	{
		#region Methods

		/// <summary>
		/// This hides the object on every show, so anything that activates it later has to run
		/// after the window is shown.
		/// </summary>
		public void OnWindowShow()
		{
			this.gameObject.SetActive( false );
		}

		#endregion
	}
}
