// Stands in for NGUI's UIGrid and UIPanel.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>Cells per row; 0 puts every child in one row.</summary>
    public int maxPerLine;
    /// <summary>TopLeft starts the first column at 0; Top centres the columns on 0.</summary>
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;

    /// <summary>Lays the active children out left to right, then row under row.</summary>
    public void Reposition()
    {
        int i = 0;
        float x0 = pivot == UIWidget.Pivot.Top && maxPerLine > 0 ? -(maxPerLine - 1) * 0.5f * cellWidth : 0f;
        for (int c = 0; c < transform.childCount; c++)
        {
            Transform t = transform.GetChild(c);
            if (!t.gameObject.activeSelf) continue;
            int x = maxPerLine > 0 ? i % maxPerLine : i;
            int y = maxPerLine > 0 ? i / maxPerLine : 0;
            t.localPosition = new Vector3(x0 + x * cellWidth, -y * cellHeight, t.localPosition.z);
            i++;
        }
    }
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}
