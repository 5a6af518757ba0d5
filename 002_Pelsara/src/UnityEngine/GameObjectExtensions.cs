namespace UnityEngine
{
	/// <summary>
	/// Extensions for game objects.
	/// </summary>
	public static class GameObjectExtensions
	{
		/// <summary>
		/// Sets the layer of the object and of everything below it, inactive children included.
		/// </summary>
		public static void SetLayerRecursive(this GameObject gameObject, int layer)
		{
			gameObject.layer = layer;

			for (int i = 0; i < gameObject.transform.childCount; i++)
			{
				gameObject.transform.GetChild(i).gameObject.SetLayerRecursive(layer);
			}
		}

		/// <summary>
		/// The object's component of type T, added first when it has none.
		/// </summary>
		public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
		{
			T component = gameObject.GetComponent<T>();

			return component != null ? component : gameObject.AddComponent<T>();
		}

		/// <summary>
		/// True for a prefab asset rather than an object in a scene. An asset's objects are never
		/// active in the hierarchy, while a scene object whose root is active itself always is, so
		/// an asset saved with its root inactive is not recognised.
		/// </summary>
		public static bool IsPrefab(this GameObject gameObject)
		{
			Transform root = gameObject.transform;

			while (root.parent != null)
			{
				root = root.parent;
			}

			return root.gameObject.activeSelf && !root.gameObject.activeInHierarchy;
		}
	}
}
