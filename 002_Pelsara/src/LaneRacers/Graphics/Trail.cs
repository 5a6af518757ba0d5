/*
 * Builds a ribbon mesh behind a moving object. Each LateUpdate it may snap to a followed target,
 * then records a TrailElement once the frame's movement passes a threshold. It then rebuilds the
 * mesh from all the elements and ages them. Elements keep world-space left and right points, UVs
 * whose v is the distance travelled, and a remaining lifetime that drives vertex alpha. Clear,
 * which also runs on despawn, empties the mesh and stops recording until ActivateTrail(true) is
 * called.
 */
using System.Collections.Generic;
using Pelsara.Pooling;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.Graphics {

	[RequireComponent(typeof(MeshRenderer))]
	[RequireComponent(typeof(MeshFilter))]
	public class Trail : MonoBehaviour, IOnDespawn {
		[SerializeField] private float lifeTime = 1f;
		[SerializeField] private float width = 1f;

		private MeshFilter meshFilter;
		private Vector3 oldPosition = Vector3.zero;
		private Mesh mesh;
		private float distance;
		/// <summary>
		/// This is the per-frame movement threshold used when UseOverrideSensitivity is set;
		/// otherwise the threshold is 0.25.
		/// </summary>
		private float overrideSensitivity = 0.01f;
		/// <summary>
		/// When false, new elements are still recorded but with zero lifetime, so they fade at
		/// once.
		/// </summary>
		private bool trailEnabled = true;
		/// <summary>
		/// This gates recording. Clear resets it, and only ActivateTrail(true) sets it again.
		/// </summary>
		private bool trailActive = true;

		private bool UseOverrideSensitivity;

		private List<TrailElement> trailElements = new List<TrailElement>();
		
		private GameObject followTarget;

		public void OverrideSensitivity(bool active) {
			UseOverrideSensitivity = active;
		}

		private void Awake() {
			meshFilter = GetComponent<MeshFilter>();
			mesh = new Mesh();
			mesh.name = "TrailMesh";
			meshFilter.mesh = mesh;
		}

		public void Follow(GameObject target) {
			followTarget = target;
		}

		public void Unfollow() {
			followTarget = null;
		}

		public void ActivateTrail(bool active) {
			trailEnabled = active;
			if (active) trailActive = true;
		}

		private void LateUpdate() {
			if (followTarget != null) {
				transform.position = followTarget.transform.position;
				transform.forward = followTarget.transform.forward;
			}

			// The distance is measured from the position at the end of the previous frame, so the
			// threshold applies per frame: steady movement under 0.25 per frame never adds an
			// element.
			float t = Vector3.Distance(transform.position, oldPosition);

			if (trailActive) {
				if (t >= (UseOverrideSensitivity == false
					    ? 0.25f
					    : overrideSensitivity)) {
					distance += t;
					AddElement();
				}
			}

			oldPosition = transform.position;

			UpdateTrail();
			HandleLifetime();
		}

		private void AddElement() {
			// The direction points back from the new position to the old one, and the ribbon's
			// sides are built across it.
			TrailElement e = new TrailElement(transform.position,
				(oldPosition - transform.position).normalized,
				transform.up, width, distance, trailEnabled ? lifeTime : 0f);
			trailElements.Add(e);
		}

		private void UpdateTrail() {
			// A quad needs two elements, so with fewer the mesh keeps whatever it held before.
			if (trailElements.Count < 2) return;

			Vector3[] vertices = new Vector3[trailElements.Count * 2];
			Vector2[] uvs = new Vector2[trailElements.Count * 2];
			int[] triangles = new int[trailElements.Count * 2 * 3];
			Color[] colors = new Color[trailElements.Count * 2];

			int vertexCount = 0;
			int triangleCount = 0;

			// The loop walks from newest to oldest, emitting two vertices per element plus a quad
			// to the next older pair at +2 and +3. With three elements, element 2 fills vertices 0
			// and 1, element 1 fills 2 and 3, and element 0 fills 4 and 5 after the loop.
			for (int i = trailElements.Count - 1; i > 0; i--) {
				TrailElement e = trailElements[i];

				// Elements are stored in world space, while the mesh is drawn in this moving
				// transform's local space.
				vertices[vertexCount] = transform.InverseTransformPoint(e.LeftPosition);
				vertices[vertexCount + 1] = transform.InverseTransformPoint(e.RightPosition);
				uvs[vertexCount] = e.LeftUV;
				uvs[vertexCount + 1] = e.RightUV;
				// Alpha is the remaining share of lifetime, for example 0.25 s left of 1 s gives
				// 0.25.
				colors[vertexCount] = new Color(1f, 1f, 1f, e.Lifetime / lifeTime);
				colors[vertexCount + 1] = new Color(1f, 1f, 1f, e.Lifetime / lifeTime);
					
				triangles[triangleCount] = vertexCount;
				triangles[triangleCount + 1] = vertexCount + 1;
				triangles[triangleCount + 2] = vertexCount + 2;
				triangles[triangleCount + 3] = vertexCount + 3;
				triangles[triangleCount + 4] = vertexCount + 2;
				triangles[triangleCount + 5] = vertexCount + 1;

				triangleCount += 6;
				vertexCount += 2;
			}
			vertices[vertexCount] = transform.InverseTransformPoint(trailElements[0].LeftPosition);
			vertices[vertexCount + 1] = transform.InverseTransformPoint(trailElements[0].RightPosition);
			uvs[vertexCount] = trailElements[0].LeftUV;
			uvs[vertexCount + 1] = trailElements[0].RightUV;
			// The oldest pair is always fully transparent, so the tail end fades out.
			colors[vertexCount] = new Color(1f, 1f, 1f, 0f);
			colors[vertexCount + 1] = new Color(1f, 1f, 1f, 0f);

			mesh.Clear();
			mesh.vertices = vertices;
			mesh.triangles = triangles;
			mesh.uv = uvs;
			mesh.colors = colors;

			mesh.UploadMeshData(false);
		}

		public void HandleLifetime() {
			float deltaTime = Time.deltaTime;
			float highestLifetime = 0f;

			for (int i = trailElements.Count - 1; i >= 0; i--) {
				TrailElement e = trailElements[i];
				e.Lifetime -= deltaTime;
				if (e.Lifetime > highestLifetime) highestLifetime = e.Lifetime;
			}

			// Once every element has aged out, Clear also turns off recording.
			if (highestLifetime <= float.Epsilon && trailElements.Count > 1) {
				Clear();
			}

			// Expired points at the old end are dropped, keeping one as the transparent tail.
			while (trailElements.Count > 1 && trailElements[1].Lifetime <= 0f) {
				trailElements.RemoveAt(0);
			}
		}

		public void Clear() {
			trailElements.Clear();
			mesh.Clear();
			mesh.UploadMeshData(false);
			trailActive = false;
		}

		public void OnDespawn() {
			this.Clear();
		}

		public class TrailElement {
			public Vector3 LeftPosition;
			public Vector3 RightPosition;

			public Vector2 LeftUV;
			public Vector2 RightUV;

			public float Lifetime;

			public TrailElement(Vector3 position, Vector3 forward, Vector3 up, float width, float distance, float lifeTime) {
				// Rotating forward 90 degrees about up gives the sideways axis, and each side is
				// offset by half the width, so a width of 1 gives ±0.5.
				Vector3 cross = (Quaternion.AngleAxis(90f, up)) * forward;

				width *= 0.5f;

				var crossWidth = cross * width;
				LeftPosition = position + crossWidth;
				RightPosition = position - crossWidth;

				// V grows by one per world unit travelled, so the texture repeats once per unit
				// along the trail.
				LeftUV = new Vector2(0f, distance);
				RightUV = new Vector2(1f, distance);
				Lifetime = lifeTime;
			}
		}
	}

}
