namespace UnityEngine
{
	using System.Collections.Generic;

	/// <summary>
	/// Extensions for components.
	/// </summary>
	public static class ComponentExtensions
	{
		/// <summary>
		/// Like GetComponentsInChildren, but does not go below a child that has a TLimit, so the
		/// components of nested parts (e.g. windows inside a window) are left out. The component's
		/// own object is searched even when it has a TLimit itself.
		/// </summary>
		public static T[] GetComponentsInChildrenWithLimit<T, TLimit>(this Component component, bool includeInactive)
		{
			var result = new List<T>();

			AddComponentsWithLimit<T, TLimit>(component.transform, true, includeInactive, result);

			return result.ToArray();
		}

		private static void AddComponentsWithLimit<T, TLimit>(Transform transform, bool isRoot, bool includeInactive, List<T> result)
		{
			if (!includeInactive && !transform.gameObject.activeInHierarchy)
			{
				return;
			}

			if (!isRoot && transform.GetComponent<TLimit>() != null)
			{
				return;
			}

			result.AddRange(transform.GetComponents<T>());

			for (int i = 0; i < transform.childCount; i++)
			{
				AddComponentsWithLimit<T, TLimit>(transform.GetChild(i), false, includeInactive, result);
			}
		}
	}
}
