/*
 * Loads and unloads ILoadable items against one static record of what is loaded. Callers fill a
 * LoadBatch with what should be in memory. Loader.Load or LoadEnumerator first unloads every
 * tracked item the batch does not name, then loads the batch's contents from last to first.
 * LoadBatch appends dependencies after the item that needs them, so walking backwards loads
 * dependencies first. Registered callbacks can veto any single unload, and a vetoed item stays
 * tracked as loaded.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Framework.ResourceAssets.Loading
{
	public static class LoadableExtensions
	{
		/// <summary>
		/// Goes through Loader rather than calling ILoadable.Load directly, so the item enters the
		/// loaded set and later batches can unload it; nothing happens if the item already reports
		/// IsLoaded.
		/// </summary>
		public static void LoadInstantly(this ILoadable loadable)
		{
			Loader.Load(loadable);
		}

		public static void UnloadInstantly(this ILoadable loadable)
		{
			Loader.Unload(loadable);
		}
	}

	/// <summary>
	/// Ordered set of items wanted in memory: contents keeps the load order, contentsAsSet gives
	/// fast membership checks, and alreadyLoadedSet records items that were loaded when added, so
	/// they are kept but never loaded again.
	/// </summary>
	public class LoadBatch
	{
		private readonly LinkedList<ILoadable> contents = new LinkedList<ILoadable> ();
		private readonly HashSet<ILoadable> contentsAsSet = new HashSet<ILoadable> ();
		private readonly HashSet<ILoadable> alreadyLoadedSet = new HashSet<ILoadable> ();

		public LinkedList<ILoadable> Contents
		{
			get
			{
				return contents;
			}
		}

		public void Add (ILoadable loadable)
		{
			// Items that are already loaded are only remembered and never queued, yet they still
			// count as wanted in GetUnloadables.
			if (loadable.IsLoaded)
			{
				alreadyLoadedSet.Add (loadable);
			}
			else if (contentsAsSet.Contains (loadable))
			{
				// A duplicate is moved to the end rather than kept twice. Example: Add(A) with
				// dependency D gives [A, D]; Add(B) with the same dependency gives [A, D, B], then
				// D moves to give [A, B, D], so D loads before both.
				contents.Remove (loadable);
				contents.AddLast (loadable);
			}
			else
			{
				contentsAsSet.Add (loadable);
				contents.AddLast (loadable);
			}

			// Dependencies are added after the item itself, so they sit later in contents and load
			// earlier.
			if (loadable is ILoadableWithDependencies)
				Add (((ILoadableWithDependencies) loadable).LoadingDependencies);
		}

		public bool NeedsLoading
		{
			// Items that were already loaded when added don't count here.
			get { return contents.Count > 0; }
		}

		public bool IsEmpty
		{
			get { return contents.Count == 0 && alreadyLoadedSet.Count == 0; }
		}

		public bool Contains (ILoadable loadable)
		{
			if (contentsAsSet.Contains (loadable))
				return true;
			
			if (alreadyLoadedSet.Contains (loadable))
				return true;
			
			return false;
		}

		/// <summary>
		/// Returns the items in loaded that this batch neither queued nor saw as already loaded,
		/// which is the set to drop before loading. When the caller passes result, that set is
		/// trimmed in place and loaded is not read.
		/// </summary>
		public HashSet<ILoadable> GetUnloadables (HashSet<ILoadable> loaded, HashSet<ILoadable> result = null)
		{
			if (result == null)
				result = new HashSet<ILoadable> (loaded);

			result.ExceptWith (alreadyLoadedSet);
			result.ExceptWith (contentsAsSet);
			return result;
		}

		public void Clear ()
		{
			contents.Clear ();
			contentsAsSet.Clear ();
			alreadyLoadedSet.Clear ();
		}

		public void Add (IList<ILoadable> loadables)
		{
			for (int i = 0; i < loadables.Count; ++i)
			{
				Add (loadables [i]);
			}
		}
	}

	public static class Loader
	{
		/// <summary>
		/// When set, batch and per-item loads and unloads write progress lines to the Unity
		/// console.
		/// </summary>
		public static bool DebugLogging { get; set; }

		private static readonly List<OnCanUnloadCheckDelegate> onCanUnloadCheckCallbacks = new List<OnCanUnloadCheckDelegate> ();

		public delegate bool OnCanUnloadCheckDelegate (ILoadable loadable);

		/// <summary>
		/// Adding the same delegate twice keeps one entry, so a single removal fully unregisters
		/// it.
		/// </summary>
		public static event OnCanUnloadCheckDelegate OnCanUnloadCheckEvent
		{
			add
			{
				if (onCanUnloadCheckCallbacks.Contains (value))
					return;
				
				onCanUnloadCheckCallbacks.Add (value);
			}
			remove { onCanUnloadCheckCallbacks.Remove (value); }
		}

		private static GameObject loadedObjectsInTree;

		/// <summary>
		/// Creates a GameObject named Loader on first access, keeps it across scene loads, and
		/// reuses it afterwards.
		/// </summary>
		private static GameObject LoadedObjectsInTree
		{
			get
			{
				if (loadedObjectsInTree == null)
				{
					loadedObjectsInTree = new GameObject ("Loader");
					Object.DontDestroyOnLoad(loadedObjectsInTree);
				}
				return loadedObjectsInTree;
			}
		}

		/// <summary>
		/// Every item loaded through Load(ILoadable) and not yet unloaded; batches compare against
		/// it to decide what to unload.
		/// </summary>
		private static readonly HashSet<ILoadable> loaded = new HashSet<ILoadable> ();

		public static void Load (LoadBatch loadBatch)
		{
			if (DebugLogging)
				Debug.Log ("+++++++++ LOADING +++++++++");

			// Unloading comes before loading. The result is a separate set, so Unload can remove
			// entries from loaded while this loop runs.
			HashSet<ILoadable> toBeUnloaded = loadBatch.GetUnloadables (loaded);

			if (DebugLogging)
				Debug.Log ("Unloading " + toBeUnloaded.Count + " items");

			foreach (ILoadable loadable in toBeUnloaded)
			{
				Unload(loadable);
			}

			// Walks from the last node back to the first, so dependencies added later load before
			// what needs them.
			LinkedListNode<ILoadable> node = loadBatch.Contents.Last;

			if (DebugLogging)
				Debug.Log("Loading " + loadBatch.Contents.Count + " items");

			while (node != null)
			{
				Load(node.Value);
				node = node.Previous;
			}

			if (DebugLogging)
				Debug.Log ("+++++++++ DONE +++++++++");
		}

		/// <summary>
		/// Runs the same steps as Load(LoadBatch) as a coroutine, yielding null after each unload
		/// and each load, so Unity spreads the work over frames at one item per frame.
		/// </summary>
		public static System.Collections.IEnumerator LoadEnumerator (LoadBatch loadBatch)
		{
			if (DebugLogging)
				Debug.Log ("+++++++++ LOADING +++++++++");

			HashSet<ILoadable> toBeUnloaded = loadBatch.GetUnloadables (loaded);

			if (DebugLogging)
				Debug.Log ("Unloading " + toBeUnloaded.Count + " items");
			
			//unload
			foreach (ILoadable loadable in toBeUnloaded)
			{
				Unload (loadable);
				yield return null;
			}

			//load in reverse order
			LinkedListNode<ILoadable> node = loadBatch.Contents.Last;

			if (DebugLogging)
				Debug.Log ("Loading " + loadBatch.Contents.Count + " items");
			
			while (node != null)
			{
				Load (node.Value);
				yield return null;
				node = node.Previous;
			}

			if (DebugLogging)
				Debug.Log ("+++++++++ DONE +++++++++");
		}

		public static void Load (ILoadable loadable)
		{
			// Items that are already loaded return here and never enter the loaded set, so batches
			// won't unload them.
			if (loadable.IsLoaded)
				return;

			if (DebugLogging)
				Debug.Log ("Loading " + loadable);

			loadable.Load ();

			AddObjectInTree (loadable);

			loaded.Add (loadable);
		}

		public static void Unload (ILoadable loadable)
		{
			// If any check vetoes, nothing happens: the item stays loaded and stays in loaded, so
			// the next batch tries again.
			if (CanUnload (loadable))
			{
				if (DebugLogging)
					Debug.Log ("Unloading " + loadable);

				loadable.Unload ();

				RemoveObjectFromTree (loadable);

				loaded.Remove (loadable);
			}
		}

		private static bool CanUnload (ILoadable loadable)
		{
			// Callbacks run in registration order and the first false stops the loop; with no
			// callbacks, every unload is allowed.
			for (int i = 0; i < onCanUnloadCheckCallbacks.Count; i++)
			{
				OnCanUnloadCheckDelegate del = onCanUnloadCheckCallbacks [i];
				if (!del (loadable))
					return false;
			}

			return true;
		}

		private static void RemoveObjectFromTree (ILoadable loadable)
		{
		}

		private static void AddObjectInTree (ILoadable loadable)
		{
		}

		private static string GetLoadableNameInTree (ILoadable loadable)
		{
			// Turns '/' and ':' into '-' and cuts everything from the first '(' on. Example:
			// "Tex:UI/icon (Texture2D)" becomes "Tex-UI-icon ". A '(' at index 0 is kept because
			// the check needs a position above zero.
			string objectName = loadable.ToString ().Replace("/", "-").Replace(":", "-");
			
			int firstBracket = objectName.IndexOf ('(');
			
			if (firstBracket > 0)
				objectName = objectName.Remove (firstBracket);

			return objectName;
		}
	}
}
