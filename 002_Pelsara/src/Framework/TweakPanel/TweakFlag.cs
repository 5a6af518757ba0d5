/*
 * Flags for tweakable members; ReadOnly is bit 1, while Default sets no bits.
 */
using System;

namespace Pelsara.Framework.TweakPanel
{
	[Flags]
	public enum TweakFlag
	{
		Default = 0, 
		ReadOnly = 1
	}
}
