/*
 * A component that holds the character shader colors and the matcap texture and writes them into a
 * material on request. A static cache maps property names to shader IDs. A static field records
 * the last instance that was activated. In play mode, Awake defers Initialize until dependencies
 * load, and edit mode skips this.
 */
using Pelsara.LaneRacers.Snapshots.General;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Visuals
{
	[ExecuteInEditMode]
	[DefaultExecutionOrder(-102)]
	public class ShaderProperties : MonoBehaviour
	{
		// This list contains the located shader properties as the value and the raw
		// string gotten from the GetPropertyID as the key
		private static readonly Dictionary<string, int> propertyToID = new Dictionary<string, int>();

		public Texture2D CharacterMatcap;
		public Color RimlightColor = new Color(1, 1, 1, 1);
		public Color SoftlightColor = new Color(1, 1, 1, 1);

		static ShaderProperties lastActiveShaderProperties;


		/// <summary>
		/// Shader.PropertyToID runs once per name, and later calls read the dictionary.
		/// </summary>
		private static int GetPropertyID(string name)
		{
			int result;
			if (!propertyToID.TryGetValue(name, out result))
			{
				result = Shader.PropertyToID(name);
				propertyToID[name] = result;
			}
			return result;
		}

		void Awake()
		{
			if (!Application.isPlaying)
				return;
			// Wait until the dependencies are loaded before continuing
			this.WaitForDependencies(Initialize);
		}

		void Initialize()
		{
			// Unity's overloaded equality makes this true if the component was destroyed before
			// its dependencies finished loading.
			if (this == null)
				return;
		}

		public void ActivateShaderProperties()
		{
			// Activating the same instance again returns early, so the log appears only when the
			// active instance changes.
			if (lastActiveShaderProperties == this)
				return;

			Debug.Log("ActivateShaderProperties " + this, this);

			lastActiveShaderProperties = this;
		}

		public void ApplyShaderProperties(Material rendererMaterial)
		{
			rendererMaterial.SetColor("_RimlightColor", RimlightColor);
			rendererMaterial.SetColor(GetPropertyID("_SoftlightColor"), SoftlightColor);
			// The matcap is set only when one is assigned, so a null value leaves the material's
			// own texture in place.
			if (CharacterMatcap != null)
				rendererMaterial.SetTexture("_CharacterMatcap", CharacterMatcap);
		}
	}
}
