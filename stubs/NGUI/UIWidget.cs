// Stands in for NGUI's widgets: UIWidget (size, colour, anchor), UILabel, UISprite,
// UITexture, and the atlas data (UIAtlas, UISpriteData).
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top }

    public int width = 100;
    public int height = 100;
    public Color color = Color.white;
    /// <summary>Set by SetAnchor.</summary>
    public GameObject anchorTarget;

    public void MarkAsChanged() { }

    /// <summary>Anchors each side to the target's side plus an offset; a target widget gives this its size.</summary>
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        anchorTarget = go;
        UIWidget w = go.GetComponent<UIWidget>();
        if (w != null)
        {
            width = w.width - left + right;
            height = w.height - bottom + top;
        }
    }

    public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
    public int fontSize = 20;
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
    public UIAtlas atlas;
    public Material material;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UISpriteData
{
    public string name = string.Empty;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();
}
