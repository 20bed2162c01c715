// Stands in for the maker's framework's scene/popup singleton (STM.I): eyecatch, loading and OK
// popups, and the string table lookup (no table ships, so Trans returns its text).
using UnityEngine;
using UnityEngine.SceneManagement;

public class STM
{
    public static readonly STM I = new STM();

    public string Trans(string s) { return s; }

    /// <summary>Loads the scene and returns an active "Eyecatch" object under parent.</summary>
    public GameObject PopupEyecatch(Transform parent, bool fade, string scene)
    {
        SceneManager.LoadScene(scene);
        return Make("Eyecatch", parent);
    }

    public GameObject PopupLoading(Transform parent) { return Make("PopupLoading", parent); }

    /// <summary>An OK popup: "Title" and "Text" labels; its STM_PopupOk.OK() calls target.SendMessage(method, key).</summary>
    public GameObject PopupOk(MonoBehaviour target, Transform parent, string title, string text, string method, string key)
    {
        GameObject go = Make("PopupOk", parent);
        Make("Title", go.transform).AddComponent<UILabel>().text = title;
        Make("Text", go.transform).AddComponent<UILabel>().text = text;
        STM_PopupOk ok = go.AddComponent<STM_PopupOk>();
        ok.target = target;
        ok.method = method;
        ok.key = key;
        return go;
    }

    static GameObject Make(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        return go;
    }
}

/// <summary>The OK button of STM.PopupOk.</summary>
public class STM_PopupOk : MonoBehaviour
{
    public MonoBehaviour target;
    public string method;
    public string key;

    public void OK()
    {
        target.SendMessage(method, key);
        Destroy(gameObject);
    }
}
