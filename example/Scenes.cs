// The scenes of the game built in code, as Unity's scene files would hold them: the objects,
// their components and the inspector fields that the game's classes read. Art is blank
// placeholders (sprites and atlases with names only). Split by area: MainScene.cs, GameScene.cs,
// GameScene.Popups.cs; this file registers the builders and holds the shared makers.
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    public const string Main = "MainScene";
    public const string Game = "GameScene_stage";

    public static void Register()
    {
        SceneManager.RegisterScene(Main, BuildMainScene);
        SceneManager.RegisterScene(Game, BuildGameScene);
    }

    /// <summary>A new active object under parent at a local position (NGUI pixels in the UI).</summary>
    public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }

    public static T Make<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component
    {
        return Make(name, parent, x, y).AddComponent<T>();
    }

    /// <summary>An inactive object (a popup or a marker that the code shows).</summary>
    public static GameObject Hidden(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject go = Make(name, parent, x, y);
        go.SetActive(false);
        return go;
    }

    public static UILabel Label(string name, Transform parent, string text = "", float x = 0, float y = 0)
    {
        UILabel label = Make<UILabel>(name, parent, x, y);
        label.text = text;
        return label;
    }

    public static UISprite Sprite(string name, Transform parent, string spriteName, float x = 0, float y = 0)
    {
        UISprite sprite = Make<UISprite>(name, parent, x, y);
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>A world sprite (SpriteRenderer) with a placeholder sprite of that name.</summary>
    public static SpriteRenderer Renderer(string name, Transform parent, string art)
    {
        SpriteRenderer r = Make<SpriteRenderer>(name, parent);
        r.sprite = Art(art);
        return r;
    }

    /// <summary>A blank placeholder sprite that has only its name.</summary>
    public static Sprite Art(string name)
    {
        return Resources.Load<Sprite>(name);
    }

    /// <summary>A blank placeholder sound that has only its name.</summary>
    public static AudioClip Clip(string name)
    {
        return Resources.Load<AudioClip>(name);
    }

    public static Sprite[] Arts(params string[] names)
    {
        Sprite[] s = new Sprite[names.Length];
        for (int i = 0; i < names.Length; i++) s[i] = Art(names[i]);
        return s;
    }

    /// <summary>A full-screen NGUI widget of the 720x1280 layout.</summary>
    public static UIWidget ScreenWidget(Transform parent)
    {
        UIWidget w = Make<UIWidget>("Screen", parent);
        w.width = 720;
        w.height = 1280;
        return w;
    }

    /// <summary>The scene's "Main Camera", tagged MainCamera (Camera.main).</summary>
    public static Camera MakeCamera(float size)
    {
        Camera cam = Make<Camera>("Main Camera");
        cam.gameObject.tag = "MainCamera";
        cam.transform.localPosition = new Vector3(0, 0, -10);
        cam.orthographicSize = size;
        return cam;
    }

    /// <summary>Marks a root built here as a prefab: out of the scene until instantiated.</summary>
    public static GameObject Prefab(GameObject root)
    {
        return EngineHost.MakePrefab(root);
    }

    /// <summary>Sets a private [SerializeField] field, as the inspector does.</summary>
    public static void Set(object target, string field, object value)
    {
        FieldInfo f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        f.SetValue(target, value);
    }
}
