/*
 * Mesh helpers that copy a mesh, remap or copy UV channels, test whether a channel exists, and
 * rasterise a channel's triangles into a texture as a white coverage mask through
 * TextureExtensions.DrawTriangle.
 */
using System.Collections.Generic;
using Pelsara.LaneRacers.Extensions;

namespace UnityEngine
{
    public static class MeshExtensions
    {
        public static Mesh Copy( this Mesh mesh )
        {
            return Object.Instantiate( mesh );
        }

        public static void PackUv( this Mesh mesh, Vector2 offset, Vector2 size, int uvChannel = 0 )
        {
            List<Vector2> uv = new List<Vector2>();
            mesh.GetUVs( uvChannel, uv );

            for ( int i = 0; i < uv.Count; i++ )
            {
                // The offset is added before scaling: UV (0.5, 0.5) with offset (1, 0) and size
                // (0.25, 0.5) gives (0.375, 0.25).
                uv[i] = new Vector2( (uv[i].x + offset.x) * size.x, (uv[i].y + offset.y) * size.y );
            }

            mesh.SetUVs( uvChannel, uv );
            // Passing true releases the CPU-side copy, so the mesh can no longer be read from
            // script afterwards.
            mesh.UploadMeshData( true );
        }

        public static void CopyUvChannel( this Mesh mesh, int from, int to )
        {
            List<Vector2> uv = new List<Vector2>();
            mesh.GetUVs( from, uv );
            mesh.SetUVs( to, uv );
            mesh.UploadMeshData( true );
        }

        public static bool HasUvChannel( this Mesh mesh, int uvChannel )
        {
            List<Vector2> uv = new List<Vector2>();
            mesh.GetUVs( uvChannel, uv );

            // A channel counts as present only when it holds at least one UV.
            return uv.Count > 0;
        }

	    public static void RenderToTexture( this Mesh mesh, Texture2D texture, int uvChannel = 0 )
	    {
		    List<Vector2> uv = new List<Vector2>();
		    mesh.GetUVs( uvChannel, uv );

		    // Indices come in triples, one triangle each. Both UV coordinates are scaled by
		    // texture.width, so (0.5, 0.25) on a 256-wide texture lands at (128, 64).
		    for ( int i = 0; i < mesh.triangles.Length; i += 3 )
		    {
			    Vector2[] points = {
				    uv[mesh.triangles[i + 0]] * texture.width,
				    uv[mesh.triangles[i + 1]] * texture.width,
				    uv[mesh.triangles[i + 2]] * texture.width
			    };

			    texture.DrawTriangle( points, TriangleColor );
		    }

		    texture.Apply();
	    }

        static Color TriangleColor( float w0, float w1, float w2 )
        {
            return Color.white;
        }
    }
}
