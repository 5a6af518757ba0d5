using System;

namespace Pelsara.Framework.TweakPanel
{
	/// <summary>
	/// Lists every active scene object of the class in the tweak panel, under the group's name,
	/// without registering it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class TweakableClassAttribute : Attribute
	{
		public TweakableClassAttribute(string group)
		{
			Group = group;
		}

		public string Group { get; private set; }
	}
}
