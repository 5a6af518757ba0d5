// Stand-in for the Unity engine (UnityEngine.Camera, UnityEngine.Light): nothing is rendered headless; cameras keep
// their settings and project points onto the screen (Screen.width x Screen.height).
namespace UnityEngine
{
    /// <summary>
    /// A perspective camera looking along its transform's forward.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        [SerializeField] private int m_CullingMask = -1;
        [SerializeField] private RenderTexture m_TargetTexture;

        /// <summary>
        /// The first enabled camera on an active object tagged "MainCamera", else the first enabled
        /// camera, else null.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.isActiveAndEnabled)
                    {
                        if (camera.CompareTag("MainCamera"))
                        {
                            return camera;
                        }
                        first = first ?? camera;
                    }
                }
                return first;
            }
        }

        /// <summary>Vertical field of view in degrees.</summary>
        public float fieldOfView
        {
            get { return m_FieldOfView; }
            set { m_FieldOfView = value; }
        }

        /// <summary>The part of the screen drawn to, in 0..1 screen units.</summary>
        public Rect rect
        {
            get { return m_Rect; }
            set { m_Rect = value; }
        }

        public int cullingMask
        {
            get { return m_CullingMask; }
            set { m_CullingMask = value; }
        }

        /// <summary>Where the camera draws to; null is the screen.</summary>
        public RenderTexture targetTexture
        {
            get { return m_TargetTexture; }
            set { m_TargetTexture = value; }
        }

        /// <summary>The pixel area drawn to: rect times the target size.</summary>
        public Rect pixelRect
        {
            get
            {
                float w = m_TargetTexture != null ? m_TargetTexture.width : Screen.width;
                float h = m_TargetTexture != null ? m_TargetTexture.height : Screen.height;
                return new Rect(m_Rect.x * w, m_Rect.y * h, m_Rect.width * w, m_Rect.height * h);
            }
        }

        /// <summary>Width over height of pixelRect.</summary>
        public float aspect
        {
            get
            {
                Rect r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
        }

        /// <summary>
        /// Pixel position of a world point: x, y from the bottom-left of the screen, z the distance in
        /// front of the camera (negative behind it).
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = 1f / Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            Rect r = pixelRect;
            float ndcX = local.x * f / aspect / local.z;
            float ndcY = local.y * f / local.z;
            return new Vector3(r.x + (ndcX + 1f) * 0.5f * r.width, r.y + (ndcY + 1f) * 0.5f * r.height, local.z);
        }

        /// <summary>Draws a frame: nothing to do headless.</summary>
        public void Render()
        {
        }

        /// <summary>Draws a frame with a replacement shader: nothing to do headless.</summary>
        public void RenderWithShader(Shader shader, string replacementTag)
        {
        }
    }

    /// <summary>
    /// A light; its values are kept.
    /// </summary>
    public sealed class Light : Behaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private float m_Intensity = 1f;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public float intensity
        {
            get { return m_Intensity; }
            set { m_Intensity = value; }
        }
    }
}
