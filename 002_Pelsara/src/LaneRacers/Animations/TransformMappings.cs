/*
 * Copies transform values into material float properties every LateUpdate, in edit mode too.
 * TransformToMaterialMappings checks whether any layer of the child Animator is mid-transition and
 * passes that flag to each TransformToMaterialMapping. Each Mapping reads one axis of local
 * position, rotation or scale through TransformValueSelector and writes it to its shader property,
 * unless it is set to skip updates during transitions.
 */
using System;
using System.Collections.Generic;
using Pelsara.Framework.Attributes;
using UnityEngine;
using UnityEngine.Serialization;

namespace Pelsara.LaneRacers.Animations
{
	[ExecuteInEditMode]
	public class TransformToMaterialMappings : MonoBehaviour
	{
		[SerializeField] private List<TransformToMaterialMapping> transformToMaterialMappings;

		public Animator Animator
		{
			get
			{
				// Searches again only while the field is null, so with no Animator present the
				// lookup repeats on every access.
				if( animator == null )
				{
					animator = GetComponentInChildren<Animator>();
				}

				return animator;
			}
		}

		private Animator animator;

		void LateUpdate()
		{
			bool isInTransition = false;

			if( Animator != null )
			{
				int layerCount = Animator.layerCount;

				for( int index = 0; index < layerCount; index++ )
				{
					if( Animator.IsInTransition( index ) )
					{
						isInTransition = true;
						break;
					}
				}
			}

			for( int i = 0; i < transformToMaterialMappings.Count; i++ )
			{
				transformToMaterialMappings[i].LateUpdateInternal( isInTransition );
			}
		}
	}

	[Serializable]
	public class TransformToMaterialMapping
	{
		[SerializeField] private Transform transform;
		[SerializeField] private Renderer renderer;
		[SerializeField] private Mapping[] mappings;

		private bool cacheFilled;
		private Transform transformCached;
		private Renderer rendererCached;

		private void CheckCache()
		{
			// In edit mode the cache is refreshed on each call so inspector changes apply at once;
			// in play mode it is filled just once.
			if( !cacheFilled || !Application.isPlaying )
			{
				transformCached = transform;
				rendererCached = renderer;
				cacheFilled = true;
			}
		}

		public void LateUpdateInternal(bool isInTransition)
		{
			CheckCache();
			// Entries with no mappings, transform or renderer are skipped silently rather than
			// throwing.
			if( mappings == null || mappings.Length == 0 || transformCached == null || rendererCached == null )
			{
				return;
			}

			for( int i = 0; i < mappings.Length; i++ )
			{
				mappings[i].Apply( rendererCached, transformCached, isInTransition );
			}
		}

		[Serializable]
		public class Mapping
		{
			[SerializeField] [FormerlySerializedAs("TransformValueSelector")]
			private TransformValueSelector transformValueSelector;
			// Target material property

			[SerializeField] [FormerlySerializedAs("ShaderProperty")] [MaterialProperty(MaterialPropertyType.Float, MaterialPropertyType.Range)]
			private string shaderProperty;

			[SerializeField] private bool updateDuringTransitions;

			public void Apply(Renderer renderer, Transform transform, bool isInTransition)
			{
				if( !updateDuringTransitions && isInTransition )
				{
					return;
				}

				var value = transformValueSelector.GetValue( transform );

				// In play mode, material gives this renderer its own copy and leaves the shared
				// asset alone; edit mode writes the shared material instead.
				if( Application.isPlaying )
				{
					renderer.material.SetFloat( shaderProperty, value );
				}
				else
				{
					renderer.sharedMaterial.SetFloat( shaderProperty, value );
				}
			}
		}
	}

	[Serializable]
	public class TransformValueSelector
	{
		public TransformProperty TransformProperty;
		public Coordinate Coordinate;

		private float GetValue(Vector3 vector3)
		{
			switch( Coordinate )
			{
				case Coordinate.X:
					return vector3.x;
				case Coordinate.Y:
					return vector3.y;
				case Coordinate.Z:
					return vector3.z;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		public float GetValue(Transform transform)
		{
			Vector3 vector;

			switch( TransformProperty )
			{
				case TransformProperty.Position:
					vector = transform.localPosition;
					break;
				case TransformProperty.Rotation:
					// Euler angles come back in the range 0 to 360, so a rotation of -10 degrees
					// reads as 350.
					vector = transform.localRotation.eulerAngles;
					break;
				case TransformProperty.Scale:
					vector = transform.localScale;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			return GetValue( vector );
		}
	}
}
