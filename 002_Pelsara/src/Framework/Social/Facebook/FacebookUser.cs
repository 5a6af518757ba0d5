/*
 * Serializable record of a Facebook user's profile fields and score. It loads the profile picture
 * lazily through Routine coroutines: the first request downloads PictureUrl and caches the
 * texture, and later requests reuse it.
 */
using System;
using System.Collections;
using Pelsara.Framework.Routines;
using UnityEngine;

namespace Pelsara.Framework.Social.Facebook
{
	/// <summary>
	/// Data class containing data about Facebook user
	/// </summary>
	[Serializable]
	public class FacebookUser
	{
		public DateTime BirthDay;
		/// <summary>
		/// Subtracts BirthDay's year from the current year and ignores month and day, so the result
		/// is only the difference in years.
		/// </summary>
		public int BirthYear { get { return DateTime.Now.Year - BirthDay.Year; } }
		public string Gender;
		public string Id;
		public string Locale;
		public string Location;
		public string Name;
		public string PictureUrl;
		public long Score;

		private Texture2D picture;

		public FacebookUser()
		{
			Name = string.Empty;
			Id = string.Empty;
			Score = 0;
			picture = null;
		}

		public void GetUserProfilePicture(Action<Texture> onProfilePictureReady)
		{
			Routine.Start(LoadAndReturnPictureWithCallback(onProfilePictureReady));
		}
		
		private IEnumerator LoadAndReturnPictureWithCallback(Action<Texture> onProfilePictureReady)
		{
			if (picture == null)
			{
				Routine loadingPictureRoutine = Routine.Start(LoadPictureRoutine());
				yield return loadingPictureRoutine;
			}
			// Called even when the download failed, in which case the callback receives null.
			onProfilePictureReady(picture);
		}
		
		private IEnumerator LoadPictureRoutine()
		{
			if (picture == null)
			{
				WWW www = new WWW(PictureUrl);
				yield return www;
				// On a failed download the error is logged and picture stays null, so the next
				// request downloads again.
				if (www.error != null)
				{
					Debug.LogError(www.error);
					picture = null;
					yield break;
				}
				picture = www.texture;
			}
		}

		public override string ToString()
		{
			return Name + " (" + Id + ")";
		}
	}
}
