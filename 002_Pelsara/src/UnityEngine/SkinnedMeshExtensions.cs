/*
 * Rebinds a skinned mesh to a different bone hierarchy by matching bone names. The new hierarchy
 * is indexed by name, each old bone's local pose is copied onto its match, and the renderer is
 * switched only when every bone was found.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class SkinnedMeshExtensions
	{
		public static void RemapBones( this SkinnedMeshRenderer skinnedMesh, Transform newRootBone )
		{
			Dictionary<string, Transform> boneDictionary = new Dictionary<string, Transform>();
			AddBonesRecursively( newRootBone, ref boneDictionary );

			try
			{
				// Remapped bones keep the old array's indices, so the mesh's bone weights still
				// refer to the right entries.
				Transform[] remappedBones = new Transform[skinnedMesh.bones.Length];
				
				for( int i = 0; i < skinnedMesh.bones.Length; ++i )
				{
					Transform bone = skinnedMesh.bones[i];
					
					Transform remappedBone;

					if( boneDictionary.TryGetValue( bone.name, out remappedBone ) )
					{
						// HACK: sync up transforms
						remappedBone.localPosition = bone.localPosition;
						remappedBone.localRotation = bone.localRotation;
						remappedBone.localScale = bone.localScale;

						remappedBones[i] = remappedBone;
					}
					else
					{
						Debug.LogFormat( remappedBone, "Hierachies do not match up, {0} does not exist in the new Hierarchy", bone.name );
						// Returning here leaves the renderer's bones and root bone unchanged.
						return;
					}
				}

				// Assign bones
				skinnedMesh.bones = remappedBones;

				// Remap rootbone
				skinnedMesh.rootBone = newRootBone;
			}
			catch( Exception e )
			{
				Debug.LogError( "Exception Remapping bones for " + skinnedMesh + " : " + e );
			}
		}

		private static void AddBonesRecursively( Transform bone, ref Dictionary<string, Transform> boneDictionary )
		{
			// The walk is depth-first; if names repeat, the last node visited replaces earlier
			// ones.
			boneDictionary[bone.name] = bone;

			for( int i = 0; i < bone.childCount; ++i )
			{
				AddBonesRecursively( bone.GetChild( i ), ref boneDictionary );
			}
		}
	}
}
