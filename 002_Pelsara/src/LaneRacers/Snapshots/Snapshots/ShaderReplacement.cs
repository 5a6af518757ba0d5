/*
 * Pairs a shader with the shader that replaces it.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Snapshots
{
	[System.Serializable]
	public struct ShaderReplacement
	{
		public Shader shaderToReplace;
		public Shader replacementShader;
	}
}
