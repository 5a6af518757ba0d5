/*
 * Unity layer indices paired with bit masks, where each mask is 1 shifted left by its index, for
 * example VEHICLE 8 gives VEHICLE_MASK 256. Masks can be OR-ed, so VEHICLE_MASK | TRACK_MASK is
 * 256 + 512 = 768. Indices 3, 6 and 7 have no entry.
 */
using UnityEngine;

/// <summary>
/// Class for Layer definition
/// </summary>
public static class Layers
{
	/// <summary>
	/// static readonly, not const, so these can't be used as switch case labels or attribute
	/// arguments. Static fields initialize in textual order, so each index must stay above its mask
	/// or the mask reads 0 and becomes 1.
	/// </summary>
	public static readonly int DEFAULT = 0;
	/// <summary>
	/// 1 &lt;&lt; 0 = 1.
	/// </summary>
	public static readonly int DEFAULT_MASK = 1 << DEFAULT;

	public static readonly int TRANSPARENT_FX = 1;
	public static readonly int TRANSPARENT_FX_MASK = 1 << TRANSPARENT_FX;

	public static readonly int IGNORE_RAYCAST = 2;
	public static readonly int IGNORE_RAYCAST_MASK = 1 << IGNORE_RAYCAST;

	public static readonly int WATER = 4;
	public static readonly int WATER_MASK = 1 << WATER;

	public static readonly int UI = 5;
	public static readonly int UI_MASK = 1 << UI;

	public static readonly int VEHICLE = 8;
	public static readonly int VEHICLE_MASK = 1 << VEHICLE;

	public static readonly int TRACK = 9;
	public static readonly int TRACK_MASK = 1 << TRACK;

	public static readonly int SKY = 10;
	public static readonly int SKY_MASK = 1 << SKY;

	public static readonly int PICKUP = 11;
	public static readonly int PICKUP_MASK = 1 << PICKUP;

	public static readonly int OBSTACLE = 12;
	public static readonly int OBSTACLE_MASK = 1 << OBSTACLE;

	public static readonly int TRACK_BONUS = 13;
	public static readonly int TRACK_BONUS_MASK = 1 << TRACK_BONUS;

	public static readonly int FX = 14;
	public static readonly int FX_MASK = 1 << FX;

	public static readonly int SNAPSHOT = 15;
	public static readonly int SNAPSHOT_MASK = 1 << SNAPSHOT;

	public static readonly int SHADER_PROPERTIES = 16;
	public static readonly int SHADER_PROPERTIES_MASK = 1 << SHADER_PROPERTIES;

	public static readonly int SNAPSHOT_SHADOW = 17;
	public static readonly int SNAPSHOT_SHADOW_MASK = 1 << SNAPSHOT_SHADOW;

	public static readonly int PROJECTILE = 18;
	public static readonly int PROJECTILE_MASK = 1 << PROJECTILE;

	/// <summary>
	/// 1 &lt;&lt; 19 = 524288, the highest mask here.
	/// </summary>
	public static readonly int MEDAL = 19;
	public static readonly int MEDAL_MASK = 1 << MEDAL;
}
