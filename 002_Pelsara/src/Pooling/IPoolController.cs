/*
 * Pool prefab lookup by an enum-like struct key or by index, with a count.
 */
using System;
using UnityEngine;

namespace Pelsara.Pooling
{
	public interface IPoolController
	{
		int Count { get; }

		GameObject GetPrefab<T>(T type) where T : struct, IConvertible;
		GameObject GetPrefab(int index);
	}
}
