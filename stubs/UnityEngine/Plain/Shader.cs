// Stand-in for the Unity engine (UnityEngine.Shader, UnityEngine.Material, UnityEngine.MaterialPropertyBlock):
// nothing is drawn headless, so materials and property blocks only keep the values set on them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A shader, known by name only. Also holds the property-name ids and the global shader values.
    /// </summary>
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly List<string> names = new List<string>();
        static readonly PropertySheet globals = new PropertySheet();

        /// <summary>Every shader counts as supported: nothing is drawn headless.</summary>
        public bool isSupported { get { return true; } }

        /// <summary>The shader of that name; the same instance for each call with the name.</summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if (!shaders.TryGetValue(name, out shader) || shader == null)
            {
                shader = new Shader();
                shader.name = name;
                shaders[name] = shader;
            }
            return shader;
        }

        /// <summary>A number for a property name, the same for each call with the name.</summary>
        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id))
            {
                id = names.Count;
                ids[name] = id;
                names.Add(name);
            }
            return id;
        }

        internal static string NameOf(int id)
        {
            return names[id];
        }

        public static void SetGlobalFloat(string name, float value) { globals.Set(name, value); }
        public static void SetGlobalColor(string name, Color value) { globals.Set(name, value); }
        public static void SetGlobalVector(string name, Vector4 value) { globals.Set(name, value); }
        public static void SetGlobalTexture(string name, Texture value) { globals.Set(name, value); }
    }

    /// <summary>
    /// Shader property values by name (floats, colours, vectors, textures).
    /// </summary>
    internal sealed class PropertySheet
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void Set(string name, object value) { values[name] = value; }

        public bool Has(string name) { return values.ContainsKey(name); }

        /// <summary>The value set under name, or the type's default when none was set.</summary>
        public T Get<T>(string name)
        {
            object value;
            return values.TryGetValue(name, out value) && value is T ? (T)value : default(T);
        }

        public void Clear() { values.Clear(); }

        public void CopyFrom(PropertySheet other)
        {
            values.Clear();
            foreach (KeyValuePair<string, object> pair in other.values)
            {
                values[pair.Key] = pair.Value;
            }
        }
    }

    /// <summary>
    /// A shader and the property values set on it. "_Color" and "_MainTex" back color and mainTexture.
    /// </summary>
    public class Material : Object
    {
        [SerializeField] private Shader m_Shader;
        /// <summary>The textures a material asset is saved with, by property name: its first values.</summary>
        [SerializeField] private TextureProperty[] m_Textures;
        private PropertySheet m_Properties;

        internal PropertySheet Properties
        {
            get
            {
                if (m_Properties == null)
                {
                    m_Properties = new PropertySheet();
                    foreach (TextureProperty saved in m_Textures ?? new TextureProperty[0])
                    {
                        m_Properties.Set(saved.name, saved.texture);
                    }
                }

                return m_Properties;
            }
        }

        [Serializable]
        private struct TextureProperty
        {
            public string name;
            public Texture2D texture;
        }

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = string.Empty;
        }

        /// <summary>A copy of source: same shader, name and values.</summary>
        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            name = source.name;
            Properties.CopyFrom(source.Properties);
        }

        public Shader shader
        {
            get { return m_Shader; }
            set { m_Shader = value; }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        /// <summary>True when a value is held for the property (the shader's own list is not known headless).</summary>
        public bool HasProperty(string name) { return Properties.Has(name); }

        public void SetFloat(string name, float value) { Properties.Set(name, value); }
        public void SetColor(string name, Color value) { Properties.Set(name, value); }
        public void SetVector(string name, Vector4 value) { Properties.Set(name, value); }
        public void SetTexture(string name, Texture value) { Properties.Set(name, value); }
        public float GetFloat(string name) { return Properties.Get<float>(name); }
        public Color GetColor(string name) { return Properties.Get<Color>(name); }
        public Vector4 GetVector(string name) { return Properties.Get<Vector4>(name); }
        public Texture GetTexture(string name) { return Properties.Get<Texture>(name); }

        public void SetColor(int id, Color value) { SetColor(Shader.NameOf(id), value); }
    }

    /// <summary>
    /// Per-renderer overrides of material values.
    /// </summary>
    public sealed class MaterialPropertyBlock
    {
        internal readonly PropertySheet Properties = new PropertySheet();

        public void Clear() { Properties.Clear(); }

        public void SetFloat(string name, float value) { Properties.Set(name, value); }
        public void SetColor(string name, Color value) { Properties.Set(name, value); }
        public void SetVector(string name, Vector4 value) { Properties.Set(name, value); }
        public void SetTexture(string name, Texture value) { Properties.Set(name, value); }
        public float GetFloat(string name) { return Properties.Get<float>(name); }
        public Color GetColor(string name) { return Properties.Get<Color>(name); }
        public Vector4 GetVector(string name) { return Properties.Get<Vector4>(name); }
        public Texture GetTexture(string name) { return Properties.Get<Texture>(name); }
    }
}
