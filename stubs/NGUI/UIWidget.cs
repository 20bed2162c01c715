// Stands in for NGUI's widgets: UIWidget (size, colour, depth, anchors), UILabel, UISprite,
// UITexture, and the atlas data (UIAtlas, UISpriteData).
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top }

    public int width = 100;
    public int height = 100;
    public Color color = Color.white;
    public int depth;

    /// <summary>Set by SetAnchor: the target and the pixel offsets of each side.</summary>
    public GameObject anchorTarget;
    public int anchorLeft, anchorBottom, anchorRight, anchorTop;

    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    public void MarkAsChanged() { }

    /// <summary>Anchors each side to the target's side plus an offset; a target widget gives this its size.</summary>
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        anchorTarget = go;
        anchorLeft = left;
        anchorBottom = bottom;
        anchorRight = right;
        anchorTop = top;
        UIWidget w = go != null ? go.GetComponent<UIWidget>() : null;
        if (w != null)
        {
            width = w.width - left + right;
            height = w.height - bottom + top;
        }
    }

    public virtual void MakePixelPerfect() { }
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
