using System;

namespace Pelsara.Splines.MeshGeneration
{
	/// <summary>
	/// Flags that can be set to mark vertices as different types.
	/// </summary>
	public enum VertexFlag
	{
		/// <summary>
		/// Not marked Flags, so combined values print as numbers.
		/// </summary>
		None = 0,

		Static = 1,
	}
}
