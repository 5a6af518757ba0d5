using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Pooling
{
	/// <summary>
	/// Holds the prefabs for the values of an enum and registers itself with SimplePool on Awake, so
	/// SimplePool.SpawnType can spawn by enum value. Data file field: "items", a list of TData.
	/// </summary>
	public abstract class BasePoolController<TData, TEnum> : MonoBehaviour, IPoolController
		where TData : BasePoolData<TEnum>
		where TEnum : struct, IConvertible
	{
		[SerializeField]
		private List<TData> items = new List<TData>();

		public int Count => items.Count;

		protected virtual void Awake()
		{
			SimplePool.RegisterController(typeof(TEnum), this);
		}

		/// <summary>
		/// The prefab of the first entry with that value, or null.
		/// </summary>
		public GameObject GetPrefab<T>(T type) where T : struct, IConvertible
		{
			for (int i = 0; i < items.Count; i++)
			{
				if (items[i].Type.Equals(type))
				{
					return items[i].Prefab;
				}
			}

			return null;
		}

		public GameObject GetPrefab(int index)
		{
			return items[index].Prefab;
		}
	}
}
