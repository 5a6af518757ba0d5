/*
 * Holds one shader property override: a name, a Type tag and one value field chosen by that tag.
 * Each constructor sets only the name, the tag and its matching field, and the renderer components
 * switch on Type to pick which field to write.
 */
using System;
using UnityEngine;

namespace Pelsara.LaneRacers.Graphics {
	/// <summary>
	/// Class representing a material property override.
	/// </summary>
	[Serializable]
	public class MaterialProperty {

		public MaterialPropertyType Type;
		public string PropertyName;
		public Color Color;
		public float FloatValue;
		public Texture2D Texture;
		public Texture DefaultTexture;

		/// <summary>
		/// Type None is skipped by both renderer components, so a default-built property changes
		/// nothing.
		/// </summary>
		public MaterialProperty() {
			Type = MaterialPropertyType.None;
		}

		public MaterialProperty(string name, Color color) {
			this.PropertyName = name;
			this.Type = MaterialPropertyType.Color;
			this.Color = color;
		}

		public MaterialProperty(string name, float floatValue) {
			this.PropertyName = name;
			this.Type = MaterialPropertyType.Float;
			this.FloatValue = floatValue;
		}

		public MaterialProperty(string name, Texture2D texture) {
			this.PropertyName = name;
			this.Type = MaterialPropertyType.Texture2D;
			this.Texture = texture;
		}

		/// <summary>
		/// A Texture2D argument picks the Texture2D constructor, so cast it to Texture to get the
		/// Texture type.
		/// </summary>
		public MaterialProperty(string name, Texture defaultTexture) {
			this.PropertyName = name;
			this.Type = MaterialPropertyType.Texture;
			this.DefaultTexture = defaultTexture;
		}
	}
}
