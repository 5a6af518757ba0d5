using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Pelsara.Pooling
{
	/// <summary>
	/// Reuses instances of prefabs. Spawn takes an inactive instance of the prefab from its pool (or
	/// instantiates a new one, calling its IOnPool hooks once), places and activates it and calls its
	/// IOnSpawn hooks; Despawn calls the IOnDespawn hooks and parks the instance, inactive, under the
	/// "SimplePool" object until it is spawned again. Despawning an object no pool made destroys it.
	/// SpawnType spawns the prefab that the BasePoolController registered for the enum type holds.
	/// </summary>
	public static class SimplePool
	{
		/// <summary>
		/// Inactive instances per prefab.
		/// </summary>
		private static readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>(ReferenceEqualityComparer.Instance);
		/// <summary>
		/// The prefab of every instance the pool made.
		/// </summary>
		private static readonly Dictionary<GameObject, GameObject> prefabs = new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance);
		private static readonly HashSet<GameObject> idle = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
		private static readonly Dictionary<Type, IPoolController> controllers = new Dictionary<Type, IPoolController>();
		private static Transform root;

		private static Transform Root
		{
			get
			{
				if (root == null)
				{
					GameObject rootObject = new GameObject("SimplePool");
					Object.DontDestroyOnLoad(rootObject);
					root = rootObject.transform;
				}

				return root;
			}
		}

		#region Spawn

		/// <summary>
		/// Spawns at the prefab's position and rotation, at the scene root.
		/// </summary>
		public static GameObject Spawn(GameObject prefab)
		{
			return Spawn(prefab, null, prefab.transform.position, prefab.transform.rotation, true);
		}

		public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
		{
			return Spawn(prefab, null, position, rotation, true);
		}

		/// <summary>
		/// Spawns under the parent with the prefab's local position, rotation and scale.
		/// </summary>
		public static GameObject Spawn(GameObject prefab, Transform parent)
		{
			return Spawn(prefab, parent, Vector3.zero, Quaternion.identity, false);
		}

		public static T Spawn<T>(T prefab) where T : Component
		{
			return Spawn(prefab.gameObject).GetComponent<T>();
		}

		public static T Spawn<T>(T prefab, Vector3 position, Quaternion rotation) where T : Component
		{
			return Spawn(prefab.gameObject, position, rotation).GetComponent<T>();
		}

		public static T Spawn<T>(T prefab, Transform parent) where T : Component
		{
			return Spawn(prefab.gameObject, parent).GetComponent<T>();
		}

		/// <summary>
		/// Spawns the prefab registered for the value by the pool controller of its enum type; logs an
		/// error and returns null when there is none.
		/// </summary>
		public static GameObject SpawnType<TEnum>(TEnum type) where TEnum : struct, IConvertible
		{
			GameObject prefab = null;
			if (controllers.TryGetValue(typeof(TEnum), out IPoolController controller) && controller as Object != null)
			{
				prefab = controller.GetPrefab(type);
			}

			if (prefab == null)
			{
				Debug.LogError("SimplePool: no prefab registered for " + typeof(TEnum).Name + "." + type);
				return null;
			}

			return Spawn(prefab);
		}

		private static GameObject Spawn(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation, bool worldSpace)
		{
			GameObject instance = TakeIdle(prefab);
			if (instance == null)
			{
				instance = worldSpace ? Object.Instantiate(prefab, position, rotation, parent) : Object.Instantiate(prefab, parent);
				prefabs[instance] = prefab;
				CallHooks<IOnPool>(instance, hook => hook.OnPool());
			}
			else
			{
				Transform transform = instance.transform;
				transform.SetParent(parent, false);
				transform.localScale = prefab.transform.localScale;
				if (worldSpace)
				{
					transform.position = position;
					transform.rotation = rotation;
				}
				else
				{
					transform.localPosition = prefab.transform.localPosition;
					transform.localRotation = prefab.transform.localRotation;
				}
			}

			instance.SetActive(true);
			CallHooks<IOnSpawn>(instance, hook => hook.OnSpawn());
			return instance;
		}

		/// <summary>
		/// An inactive instance of the prefab that is still alive, or null.
		/// </summary>
		private static GameObject TakeIdle(GameObject prefab)
		{
			if (pools.TryGetValue(prefab, out Stack<GameObject> pool))
			{
				while (pool.Count > 0)
				{
					GameObject instance = pool.Pop();
					idle.Remove(instance);
					if (instance != null)
					{
						return instance;
					}
				}
			}

			return null;
		}

		#endregion

		#region Despawn

		/// <summary>
		/// Returns the instance to its pool; an instance already in its pool is left as it is.
		/// </summary>
		public static void Despawn(GameObject instance)
		{
			if (instance == null)
			{
				return;
			}

			if (!prefabs.TryGetValue(instance, out GameObject prefab))
			{
				Object.Destroy(instance);
				return;
			}

			if (!idle.Add(instance))
			{
				return;
			}

			CallHooks<IOnDespawn>(instance, hook => hook.OnDespawn());
			instance.SetActive(false);
			instance.transform.SetParent(Root, false);
			GetPool(prefab).Push(instance);
		}

		public static void Despawn(Component instance)
		{
			if (instance != null)
			{
				Despawn(instance.gameObject);
			}
		}

		#endregion

		#region Pools

		/// <summary>
		/// Makes count more inactive instances of the prefab ready to spawn.
		/// </summary>
		public static void AddObjectsToPool(GameObject prefab, int count)
		{
			for (int i = 0; i < count; i++)
			{
				GameObject instance = Object.Instantiate(prefab, Root);
				prefabs[instance] = prefab;
				CallHooks<IOnPool>(instance, hook => hook.OnPool());
				instance.SetActive(false);
				idle.Add(instance);
				GetPool(prefab).Push(instance);
			}
		}

		/// <summary>
		/// Destroys the prefab's inactive instances and forgets the prefab; instances still spawned
		/// are destroyed when they are despawned.
		/// </summary>
		public static void ClearPool(GameObject prefab)
		{
			if (pools.TryGetValue(prefab, out Stack<GameObject> pool))
			{
				foreach (GameObject instance in pool)
				{
					idle.Remove(instance);
					Object.Destroy(instance);
				}

				pools.Remove(prefab);
			}

			foreach (GameObject instance in new List<GameObject>(prefabs.Keys))
			{
				if (ReferenceEquals(prefabs[instance], prefab))
				{
					prefabs.Remove(instance);
				}
			}
		}

		/// <summary>
		/// Called by a BasePoolController on Awake; the latest controller of an enum type wins.
		/// </summary>
		internal static void RegisterController(Type enumType, IPoolController controller)
		{
			controllers[enumType] = controller;
		}

		private static Stack<GameObject> GetPool(GameObject prefab)
		{
			if (!pools.TryGetValue(prefab, out Stack<GameObject> pool))
			{
				pool = new Stack<GameObject>();
				pools[prefab] = pool;
			}

			return pool;
		}

		private static void CallHooks<T>(GameObject instance, Action<T> call)
		{
			foreach (T hook in instance.GetComponentsInChildren<T>(true))
			{
				call(hook);
			}
		}

		#endregion
	}
}
