/*
 * A comparable packing container with a position and size that can draw, resize and apply. Insert
 * takes the container list by ref, so it may reassign that list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.Packing
{
	public interface IContainer : IComparable
	{
		Vector2 Position { get; }

		float Width { get; }

		float Height { get; }

		float Size { get; }

		void Draw(Texture2D texture, IPacker parent);

		void Insert(IPackable packable, ref List<IContainer> containers);

		void Resize(float fraction);

		void Apply();
	}
}
