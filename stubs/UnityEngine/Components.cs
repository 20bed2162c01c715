// Stand-in for the Unity engine: assets and plain components (renderers, audio, camera, animation, text mesh).
// They hold their values; nothing is drawn or played.
namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; } = new Texture2D();
    }

    public class Material : Object
    {
        public Material() { }
        public Material(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }

    public class AudioClip : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        public void Clear() { }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    /// <summary>
    /// isPlaying is true from Play until Stop. Going out (disabled, or its object deactivated) stops it;
    /// going live (enabled, its object activated, built or instantiated) starts it when playOnAwake,
    /// with or without a clip.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
        internal override void Switched(bool on) => isPlaying = on && playOnAwake;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0);

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                    if (c.enabled && c.tag == "MainCamera") return c;
                return null;
            }
        }
    }

    /// <summary>isPlaying is true from Play until Stop.</summary>
    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() => isPlaying = true;
        public bool Play(string animationName) => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
