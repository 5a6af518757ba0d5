// Stand-in for the Unity engine (UnityEngine.AudioClip, AudioListener, Font, TextAsset): assets that only keep
// their data headless; no sound is played and no glyph is drawn.
namespace UnityEngine
{
    /// <summary>
    /// A sound asset; headless only its length (in seconds) is known.
    /// </summary>
    public sealed class AudioClip : Object
    {
        [SerializeField] private float m_Length;

        public float length { get { return m_Length; } }
    }

    /// <summary>
    /// The ears of the scene (nothing is heard headless).
    /// </summary>
    public sealed class AudioListener : Behaviour
    {
    }

    /// <summary>
    /// A font asset (no glyphs are drawn headless).
    /// </summary>
    public sealed class Font : Object
    {
    }

    /// <summary>
    /// A text file asset.
    /// </summary>
    public class TextAsset : Object
    {
        [SerializeField] private string m_Text = string.Empty;

        public TextAsset()
        {
        }

        public TextAsset(string text)
        {
            m_Text = text;
        }

        public string text { get { return m_Text; } }
    }
}
