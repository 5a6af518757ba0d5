/*
 * Packer contract: pack items within a root size, resize by a fraction, and apply.
 */
using System.Collections.Generic;

namespace Pelsara.LaneRacers.Packing
{
	public interface IPacker
	{
		float RootSize { get; }

		void Pack(List<IPackable> packables, float rootSize);

		void Apply();

		void Resize(float fraction);
	}
}
