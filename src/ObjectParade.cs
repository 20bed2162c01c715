using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A dotted line of copies of dotSample laid along the local up axis, one every dotTerm units.
/// </summary>
public class ObjectParade : MonoBehaviour
{
    public GameObject dotSample;
    public float dotTerm = 0.3f;
    public Color normalColor = Color.white;
    public Color anchoredColor = new Color(1f, 0.85f, 0.3f);

    List<SpriteRenderer> dots = new List<SpriteRenderer>();
    float fade;

    /// <summary>Lays the dots from 0 to _length, leaving out the first _gap of them (near the
    /// ball); each dot after the first is _fade less opaque than the one before.</summary>
    public void Init(float _length, int _gap, float _fade)
    {
        fade = _fade;
        int count = Mathf.FloorToInt(_length / dotTerm);
        for (int i = 0; i < Mathf.Max(count, dots.Count); i++)
        {
            if (i >= dots.Count)
            {
                GameObject dot = Instantiate(dotSample);
                dot.transform.parent = transform;
                dot.transform.localScale = dotSample.transform.localScale;
                dot.transform.localRotation = Quaternion.identity;
                dots.Add(dot.GetComponent<SpriteRenderer>());
            }
            dots[i].transform.localPosition = new Vector3(0, i * dotTerm);
            dots[i].gameObject.SetActive(i >= _gap && i < count);
        }
        AnchorLine(false);
    }

    /// <summary>An anchored (locked) aim shows its dots in anchoredColor.</summary>
    public void AnchorLine(bool _anchored)
    {
        for (int i = 0; i < dots.Count; i++)
        {
            Color c = _anchored ? anchoredColor : normalColor;
            c.a = Mathf.Clamp01(1f - fade * i);
            dots[i].color = c;
        }
    }
}
