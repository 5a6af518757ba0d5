 /*
  * Serializable reference to an asset in a Resources folder. The asset is stored as a GUID and
  * resolved through ResourceAssetRegistry to a load path on first use. Get loads synchronously and
  * caches the object, while LoadAsync starts a Resources request and keeps it. Users passed to Get
  * are tracked: Unload with a user releases the asset only when no tracked user remains, and
  * Unload without one releases it at once. Subclasses fix the asset type and can extend OnUnload.
  */
 using System;
using System.Collections.Generic;
using Pelsara.Framework.ResourceAssets.Loading;
using UnityEngine;

namespace Pelsara.Framework.ResourceAssets
{
	[Serializable]
	public class ResourceAsset<T> : ResourceAsset where T : UnityEngine.Object
	{
		public ResourceAsset(){}
		public ResourceAsset(string guid) : base(guid){}

		// Note: Caches the object without ref-counting.
		public new T Get (object user = null)
		{
			// Yields null rather than throwing when the loaded object is not a T.
			return Get<T>(user);
		}

		public new ResourceRequest LoadAsync ()
		{
			return LoadAsync<T>();
		}

		public override System.Type AssetType ()
		{
			return typeof (UnityEngine.Object);
		}
	}

	[Serializable]
	public abstract class ResourceAsset : ILoadable
	{
		/// <summary>
		/// Set by Load and cleared by OnUnload; whether it is present alone decides IsLoaded.
		/// </summary>
		[System.NonSerialized] protected UnityEngine.Object cachedObject;
		/// <summary>
		/// Last request made by LoadAsync. IsLoaded ignores it, but Unload still releases its
		/// asset.
		/// </summary>
		[System.NonSerialized] protected ResourceRequest resourceRequest;
		/// <summary>
		/// Looked up lazily by IsValid and then cached. It is not serialized, so it is resolved
		/// again after deserialization.
		/// </summary>
		[System.NonSerialized] private ResourceAssetRegistryEntry resourceAssetRegistryEntry;
		/// <summary>
		/// Created when the first user registers; null means no user was ever registered.
		/// </summary>
		[System.NonSerialized] private List<object> users;
		[SerializeField] private string guid = string.Empty;
		private int frameNumberLoad;

		public ResourceAsset(){}

		public ResourceAsset(string guid)
		{
			this.guid = guid;
		} 

		/// <summary>
		/// Note: Caches the object without ref-counting.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="user"></param>
		/// <returns></returns>
		public T Get<T>(object user = null) where T : UnityEngine.Object
		{
			// Loads only when nothing is cached. If the GUID can't be resolved, Load does nothing
			// and this returns null.
			if (cachedObject == null)
				Load ();

			if (user != null)
				RegisterUser (user);

			return cachedObject as T;
		}
		
		/// <summary>
		/// Loads the asset from disk. Does __not__ performs reference counting.
		/// </summary>
		public void Load ()
		{
			if (IsValid == false) {
				return;
			}
			// Frame of this load; Unload compares it to report an asset loaded and unloaded in the
			// same frame.
			frameNumberLoad = UnityEngine.Time.frameCount;
			cachedObject = Resources.Load (resourceAssetRegistryEntry.Path);
		}

		public ResourceRequest LoadAsync<T>() where T : UnityEngine.Object
		{
			if (IsValid == false) {
				return null;
			}
			return resourceRequest = Resources.LoadAsync<T> (resourceAssetRegistryEntry.Path);
		}

		private bool GetResourceEntry()
		{
			if (!ResourceAssetRegistry.HasAssetEntry(guid, out resourceAssetRegistryEntry))
			{
				return false;
			}

			return true;
		}

		public bool IsLoaded
		{
			get { return cachedObject != null;}
		}

		public bool IsValid
		{
			get 
			{ 
				if(string.IsNullOrEmpty(guid))
					return false;

				// An empty GUID is invalid without any lookup. A failed lookup leaves the entry
				// null, so every later call scans the registry again.
				return resourceAssetRegistryEntry != null || GetResourceEntry();
			}
		}

		public void Unload(object user)
		{
			if (frameNumberLoad == UnityEngine.Time.frameCount) {
				Debug.LogError("Object loaded and unloaded in one frame. This may leak objects and is unnessesary");
			}

			// When a user is given and a user list exists, that user is dropped and the asset
			// stays loaded while others remain. A null user, or one passed before any user
			// registered, skips this and releases the asset.
			if (user != null && users != null)
			{
				UnRegisterUser (user);

				if(users.Count > 0) return;
			}

			if(cachedObject != null || resourceRequest != null)
				OnUnload ();
		}

		public void Unload ()
		{
			Unload (null);
		}

		public abstract System.Type AssetType ();

		protected virtual void OnUnload()
		{
			if (cachedObject != null)
				Resources.UnloadAsset (cachedObject);

			if (resourceRequest != null) {
				Resources.UnloadAsset (resourceRequest.asset);
			}

			cachedObject = null;
			resourceRequest = null;
		}

		private void RegisterUser(object user)
		{
			if (users == null)
				users = new List<object>();

			if(user != null && !users.Contains(user))
				users.Add (user);
		}

		private void UnRegisterUser(object user)
		{
			if (users.Contains(user))
				users.Remove (user);
		}

		/// <summary>
		/// Only use for debugging
		/// </summary>
		/// <returns>The registry entry.</returns>
		public ResourceAssetRegistryEntry GetRegistryEntry()
		{
			return resourceAssetRegistryEntry;
		}

	}

}
