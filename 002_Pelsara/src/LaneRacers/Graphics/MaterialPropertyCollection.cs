/*
 * Wraps a serialized property list and exposes the same list object, so callers add to or clear it
 * in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.Graphics {
	/// <summary>
	/// Simple collection with material properties.
	/// </summary>
	[Serializable]
	public class MaterialPropertyCollection {
		[SerializeField] private List<MaterialProperty> properties;

		public List<MaterialProperty> Properties { get { return properties; } }
	}
}
