// Stand-in for the Unity engine (UnityEngine.Mesh, MeshFilter, CombineInstance): meshes keep their vertex data
// and combine for real; nothing is drawn headless.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Vertex data: positions, normals, colours, up to four UV channels and a triangle index list.
    /// After UploadMeshData(true) the data can no longer be read (reads log an error and give empty
    /// arrays), as on the device.
    /// </summary>
    public sealed class Mesh : Object
    {
        [SerializeField] private Vector3[] m_Vertices = new Vector3[0];
        [SerializeField] private Vector3[] m_Normals = new Vector3[0];
        [SerializeField] private Color[] m_Colors = new Color[0];
        [SerializeField] private Vector2[] m_UV = new Vector2[0];
        [SerializeField] private Vector2[] m_UV2 = new Vector2[0];
        [SerializeField] private Vector2[] m_UV3 = new Vector2[0];
        [SerializeField] private Vector2[] m_UV4 = new Vector2[0];
        [SerializeField] private int[] m_Triangles = new int[0];
        [SerializeField] private bool m_IsReadable = true;

        public bool isReadable { get { return m_IsReadable; } }

        public int vertexCount { get { return m_Vertices.Length; } }

        public Vector3[] vertices
        {
            get { return Read(m_Vertices, "vertices"); }
            set { m_Vertices = Copy(value); }
        }

        public Vector3[] normals
        {
            get { return Read(m_Normals, "normals"); }
            set { m_Normals = Copy(value); }
        }

        public Color[] colors
        {
            get { return Read(m_Colors, "colors"); }
            set { m_Colors = Copy(value); }
        }

        public Vector2[] uv
        {
            get { return Read(m_UV, "uv"); }
            set { m_UV = Copy(value); }
        }

        public Vector2[] uv2
        {
            get { return Read(m_UV2, "uv2"); }
            set { m_UV2 = Copy(value); }
        }

        public int[] triangles
        {
            get { return Read(m_Triangles, "triangles"); }
            set { m_Triangles = Copy(value); }
        }

        T[] Read<T>(T[] data, string what)
        {
            if (!m_IsReadable)
            {
                Debug.LogError("Not allowed to access " + what + " on mesh '" + name + "' (isReadable is false; Read/Write must be enabled in import settings)");
                return new T[0];
            }
            return (T[])data.Clone();
        }

        static T[] Copy<T>(T[] data)
        {
            return data == null ? new T[0] : (T[])data.Clone();
        }

        /// <summary>Fills uvs with the channel's UVs (channel 0 is uv, 1 is uv2, up to 3).</summary>
        public void GetUVs(int channel, List<Vector2> uvs)
        {
            uvs.Clear();
            uvs.AddRange(Read(Channel(channel), "uv" + (channel + 1)));
        }

        public void SetUVs(int channel, List<Vector2> uvs)
        {
            Vector2[] data = uvs.ToArray();
            switch (channel)
            {
                case 0: m_UV = data; break;
                case 1: m_UV2 = data; break;
                case 2: m_UV3 = data; break;
                case 3: m_UV4 = data; break;
                default: throw new System.ArgumentOutOfRangeException("channel");
            }
        }

        Vector2[] Channel(int channel)
        {
            switch (channel)
            {
                case 0: return m_UV;
                case 1: return m_UV2;
                case 2: return m_UV3;
                case 3: return m_UV4;
                default: throw new System.ArgumentOutOfRangeException("channel");
            }
        }

        /// <summary>Removes all vertex data and triangles.</summary>
        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Normals = new Vector3[0];
            m_Colors = new Color[0];
            m_UV = m_UV2 = m_UV3 = m_UV4 = new Vector2[0];
            m_Triangles = new int[0];
        }

        /// <summary>Sends the data to the GPU; markNoLongerReadable drops the readable copy.</summary>
        public void UploadMeshData(bool markNoLongerReadable)
        {
            if (markNoLongerReadable)
            {
                m_IsReadable = false;
            }
        }

        /// <summary>Each vertex normal is the normalized sum of its triangles' area-weighted normals.</summary>
        public void RecalculateNormals()
        {
            Vector3[] normals = new Vector3[m_Vertices.Length];
            for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
            {
                int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
                Vector3 n = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                normals[a] += n;
                normals[b] += n;
                normals[c] += n;
            }
            for (int i = 0; i < normals.Length; i++)
            {
                normals[i] = normals[i].normalized;
            }
            m_Normals = normals;
        }

        /// <summary>
        /// Replaces this mesh with the given meshes joined into one (one submesh: submeshes are not
        /// kept apart headless). With useMatrices each mesh's positions and normals go through its
        /// transform. A channel some meshes lack is filled with zeros for their vertices.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices, bool hasLightmapData)
        {
            var vertices = new List<Vector3>();
            var normals = new List<Vector3>();
            var colors = new List<Color>();
            var uvs = new List<Vector2>[] { new List<Vector2>(), new List<Vector2>(), new List<Vector2>(), new List<Vector2>() };
            var triangles = new List<int>();
            bool hasNormals = false, hasColors = false;
            bool[] hasUV = new bool[4];
            foreach (CombineInstance part in combine)
            {
                Mesh mesh = part.mesh;
                if (mesh == null)
                {
                    continue;
                }
                int offset = vertices.Count;
                int count = mesh.vertexCount;
                Matrix4x4 m = useMatrices ? part.transform : Matrix4x4.identity;
                foreach (Vector3 v in mesh.m_Vertices)
                {
                    vertices.Add(m.MultiplyPoint3x4(v));
                }
                hasNormals |= Append(normals, mesh.m_Normals, count, n => m.MultiplyVector(n).normalized);
                hasColors |= Append(colors, mesh.m_Colors, count, c => c);
                for (int ch = 0; ch < 4; ch++)
                {
                    hasUV[ch] |= Append(uvs[ch], mesh.Channel(ch), count, uv => uv);
                }
                foreach (int index in mesh.m_Triangles)
                {
                    triangles.Add(index + offset);
                }
            }
            Clear();
            m_Vertices = vertices.ToArray();
            m_Normals = hasNormals ? normals.ToArray() : new Vector3[0];
            m_Colors = hasColors ? colors.ToArray() : new Color[0];
            m_UV = hasUV[0] ? uvs[0].ToArray() : new Vector2[0];
            m_UV2 = hasUV[1] ? uvs[1].ToArray() : new Vector2[0];
            m_UV3 = hasUV[2] ? uvs[2].ToArray() : new Vector2[0];
            m_UV4 = hasUV[3] ? uvs[3].ToArray() : new Vector2[0];
            m_Triangles = triangles.ToArray();
        }

        static bool Append<T>(List<T> to, T[] from, int count, System.Func<T, T> map)
        {
            for (int i = 0; i < count; i++)
            {
                to.Add(i < from.Length ? map(from[i]) : default(T));
            }
            return from.Length > 0;
        }
    }

    /// <summary>
    /// A mesh and the matrix placing it, for Mesh.CombineMeshes.
    /// </summary>
    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    /// <summary>
    /// Holds the mesh a MeshRenderer draws.
    /// </summary>
    public sealed class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;
        private Mesh instance;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }

        /// <summary>This filter's own copy of its mesh, made on first use (named "... Instance").</summary>
        public Mesh mesh
        {
            get
            {
                if (m_Mesh != null && m_Mesh != instance)
                {
                    instance = Object.Instantiate(m_Mesh);
                    instance.name = m_Mesh.name + " Instance";
                    m_Mesh = instance;
                }
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
                instance = value;
            }
        }
    }
}
