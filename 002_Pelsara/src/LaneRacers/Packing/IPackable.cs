/*
 * A comparable item with a size that accepts its packed offset and size.
 */
using System;
using UnityEngine;

namespace Pelsara.LaneRacers.Packing
{
	public interface IPackable : IComparable
	{
		Vector2 Size { get; set; }

		void Pack(Vector2 offset, Vector2 size);
	}
}
