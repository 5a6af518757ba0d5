// Stand-in for the Unity engine (UnityEngine.UI.Graphic, MaskableGraphic, VertexHelper): colour,
// material and rect of a UI element. Nothing is drawn; the material goes to the CanvasRenderer
// at once instead of at the next canvas rebuild.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Base of every UI element that draws.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        private static Material defaultGraphicMaterial;

        [SerializeField] private Material m_Material;
        [SerializeField] private Color m_Color = Color.white;

        private RectTransform m_RectTransform;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform
        {
            get { return m_RectTransform != null ? m_RectTransform : (m_RectTransform = GetComponent<RectTransform>()); }
        }

        /// <summary>
        /// The nearest Canvas up the parents, or null.
        /// </summary>
        public Canvas canvas
        {
            get { return GetComponentInParent<Canvas>(); }
        }

        /// <summary>
        /// The material shared by every graphic that has none of its own.
        /// </summary>
        public virtual Material defaultMaterial
        {
            get
            {
                if (defaultGraphicMaterial == null)
                {
                    defaultGraphicMaterial = new Material(Shader.Find("UI/Default"));
                }

                return defaultGraphicMaterial;
            }
        }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set
            {
                if (m_Material == value)
                {
                    return;
                }

                m_Material = value;
                SetMaterialDirty();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetMaterialDirty();
        }

        /// <summary>
        /// Hands the current material to the CanvasRenderer (while active).
        /// </summary>
        public virtual void SetMaterialDirty()
        {
            if (!IsActive())
            {
                return;
            }

            CanvasRenderer canvasRenderer = GetComponent<CanvasRenderer>();
            if (canvasRenderer != null)
            {
                canvasRenderer.material = material;
            }
        }

        /// <summary>
        /// Sizes the rect to the content's own size; a plain graphic has none.
        /// </summary>
        public virtual void SetNativeSize()
        {
        }

        /// <summary>
        /// Whether a pointer at sp may hit this graphic: only while active and enabled, and not
        /// under a CanvasGroup that blocks no raycasts.
        /// </summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled)
            {
                return false;
            }

            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && !group.blocksRaycasts)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Fills the mesh: a quad over the rect in the graphic's colour.
        /// </summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform.rect;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), color);
            vh.AddVert(new Vector3(r.xMin, r.yMax), color);
            vh.AddVert(new Vector3(r.xMax, r.yMax), color);
            vh.AddVert(new Vector3(r.xMax, r.yMin), color);
        }
    }

    /// <summary>
    /// A graphic that a mask can clip.
    /// </summary>
    public abstract class MaskableGraphic : Graphic
    {
    }

    /// <summary>
    /// The vertices a graphic builds for its mesh.
    /// </summary>
    public class VertexHelper
    {
        private readonly List<Vector3> positions = new List<Vector3>();
        private readonly List<Color32> colors = new List<Color32>();

        public void Clear()
        {
            positions.Clear();
            colors.Clear();
        }

        internal void AddVert(Vector3 position, Color32 color)
        {
            positions.Add(position);
            colors.Add(color);
        }
    }
}
