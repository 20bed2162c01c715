// Stand-in for the Unity engine: assets and plain components (renderers, audio, camera, animation, text mesh).
// They hold their values; nothing is drawn or played.
namespace UnityEngine
{
    public class Texture : Object { }

    public class Sprite : Object
    {
        public Texture texture { get; } = new Texture();
    }

    public class Material : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class AudioClip : Object { }

    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    /// <summary>
    /// isPlaying is true from Play until Stop. Going out (disabled, or its object deactivated) stops it;
    /// going live (enabled, its object activated, built or instantiated) starts it when playOnAwake is
    /// set, as in Unity, with or without a clip.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        internal override void Switched(bool on) => isPlaying = on && playOnAwake;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Color backgroundColor;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                    if (c.enabled && c.go.tag == "MainCamera") return c;
                return null;
            }
        }
    }

    public class Animation : Behaviour { }
}
