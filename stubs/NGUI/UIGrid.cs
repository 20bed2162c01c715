// Stands in for NGUI's UIGrid and UIPanel.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>Cells per row; 0 puts every child in one row.</summary>
    public int maxPerLine;

    /// <summary>Lays the active children out left to right, then row under row.</summary>
    public void Reposition()
    {
        int i = 0;
        for (int c = 0; c < transform.childCount; c++)
        {
            Transform t = transform.GetChild(c);
            if (!t.gameObject.activeSelf) continue;
            int x = maxPerLine > 0 ? i % maxPerLine : i;
            int y = maxPerLine > 0 ? i / maxPerLine : 0;
            t.localPosition = new Vector3(x * cellWidth, -y * cellHeight, t.localPosition.z);
            i++;
        }
    }
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}
