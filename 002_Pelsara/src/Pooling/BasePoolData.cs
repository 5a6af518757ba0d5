using System;
using UnityEngine;

namespace Pelsara.Pooling
{
	/// <summary>
	/// One entry of a pool controller: the prefab spawned for an enum value. Data file fields:
	/// "type" (the enum value, by name or number) and "prefab" (the prefab's asset name).
	/// </summary>
	[Serializable]
	public class BasePoolData<TEnum> where TEnum : struct, IConvertible
	{
		[SerializeField]
		private TEnum type;
		[SerializeField]
		private GameObject prefab;

		public TEnum Type => type;
		public GameObject Prefab => prefab;
	}
}
