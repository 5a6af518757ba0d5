/*
 * Editor-creatable asset under Database/CupIDs, specializing the framework Enum type for CupID.
 */
using System;
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Cups
{
	[CreateAssetMenu(menuName = "Database/CupIDs", fileName = "CupIDs")]
	public class CupIDs : Enum<CupID> { }
}
