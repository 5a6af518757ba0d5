/*
 * Character outfit slots as bit flags 1, 2, 4 and 8, which combine into masks.
 */
using System;

namespace Pelsara.LaneRacers.Gameplay.Characters
{
	[Flags]
	public enum CharacterSlot
	{
		Head = 1,
		Torso = 2,
		Legs = 4,
		Hands = 8
	}
}
