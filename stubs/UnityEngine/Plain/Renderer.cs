// Stand-in for the Unity engine (UnityEngine.Renderer and its kinds: MeshRenderer, SkinnedMeshRenderer,
// SpriteRenderer, ParticleSystemRenderer): nothing is drawn headless, renderers keep their state.
namespace UnityEngine
{
    /// <summary>
    /// Draws an object with a material. Keeps its material, property block, lightmap and sorting values.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material m_Material;
        [SerializeField] private int m_LightmapIndex = -1;
        [SerializeField] private Vector4 m_LightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);
        [SerializeField] private string m_SortingLayerName = "Default";
        [SerializeField] private int m_SortingOrder;
        private Material instance;
        private MaterialPropertyBlock propertyBlock;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        /// <summary>
        /// This renderer's own copy of its material, made on first use (named "... (Instance)"),
        /// so changing it does not touch other renderers.
        /// </summary>
        public Material material
        {
            get
            {
                if (m_Material != null && m_Material != instance)
                {
                    instance = new Material(m_Material);
                    instance.name = m_Material.name + " (Instance)";
                    m_Material = instance;
                }
                return m_Material;
            }
            set { m_Material = value; }
        }

        /// <summary>-1 when the renderer has no baked lightmap.</summary>
        public int lightmapIndex
        {
            get { return m_LightmapIndex; }
            set { m_LightmapIndex = value; }
        }

        /// <summary>Scale (x, y) and offset (z, w) of the renderer's area in its lightmap.</summary>
        public Vector4 lightmapScaleOffset
        {
            get { return m_LightmapScaleOffset; }
            set { m_LightmapScaleOffset = value; }
        }

        public string sortingLayerName
        {
            get { return m_SortingLayerName; }
            set { m_SortingLayerName = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        /// <summary>Keeps a copy of the block's values; null removes them.</summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null)
            {
                propertyBlock = null;
                return;
            }
            propertyBlock = propertyBlock ?? new MaterialPropertyBlock();
            propertyBlock.Properties.CopyFrom(properties.Properties);
        }

        /// <summary>Fills dest with the values last set by SetPropertyBlock (empty when none).</summary>
        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.Clear();
            if (propertyBlock != null)
            {
                dest.Properties.CopyFrom(propertyBlock.Properties);
            }
        }
    }

    /// <summary>
    /// Renders the mesh of the MeshFilter beside it.
    /// </summary>
    public class MeshRenderer : Renderer
    {
    }

    /// <summary>
    /// Renders a mesh deformed by bones.
    /// </summary>
    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] private Transform[] m_Bones = new Transform[0];
        [SerializeField] private Transform m_RootBone;

        public Transform[] bones
        {
            get { return m_Bones; }
            set { m_Bones = value; }
        }

        public Transform rootBone
        {
            get { return m_RootBone; }
            set { m_RootBone = value; }
        }
    }

    /// <summary>
    /// Renders a sprite tinted by a colour.
    /// </summary>
    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    /// <summary>
    /// Renders the particles of the ParticleSystem beside it.
    /// </summary>
    public class ParticleSystemRenderer : Renderer
    {
    }
}
