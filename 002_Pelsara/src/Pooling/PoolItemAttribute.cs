using System;

namespace Pelsara.Pooling
{
	/// <summary>
	/// Names the pooled object that an enum value stands for.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class PoolItemAttribute : Attribute
	{
		public PoolItemAttribute(string name)
		{
			Name = name;
		}

		/// <summary>
		/// The name of the pooled object.
		/// </summary>
		public string Name { get; }
	}
}
