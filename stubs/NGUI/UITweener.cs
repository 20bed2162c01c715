// Stands in for NGUI's tweens: UITweener (timing, styles, play directions) and TweenPosition,
// TweenScale, TweenRotation, TweenAlpha.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    /// <summary>0 at the start, 1 at the end.</summary>
    public float tweenFactor;
    int _dir = 1;

    void Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        tweenFactor += (duration > 0f ? dt / duration : 1f) * _dir;
        bool done = false;
        if (style == Style.Loop)
        {
            if (tweenFactor > 1f) tweenFactor -= Mathf.Floor(tweenFactor);
            else if (tweenFactor < 0f) tweenFactor += Mathf.Ceil(-tweenFactor);
        }
        else if (style == Style.PingPong)
        {
            if (tweenFactor > 1f) { tweenFactor = 2f - tweenFactor; _dir = -1; }
            else if (tweenFactor < 0f) { tweenFactor = -tweenFactor; _dir = 1; }
        }
        else if (_dir > 0 ? tweenFactor >= 1f : tweenFactor <= 0f)
        {
            tweenFactor = Mathf.Clamp01(tweenFactor);
            done = true;
        }
        Sample(tweenFactor);
        if (done) enabled = false;
    }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void Play(bool forward)
    {
        _dir = forward ? 1 : -1;
        enabled = true;
    }

    /// <summary>Back to the start of the current direction, and applied.</summary>
    public void ResetToBeginning()
    {
        tweenFactor = _dir < 0 ? 1f : 0f;
        Sample(tweenFactor);
    }

    protected abstract void Sample(float f);

    protected static Vector3 Lerp(Vector3 a, Vector3 b, float f)
    {
        return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
    protected override void Sample(float f) { value = Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
    protected override void Sample(float f) { value = Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    public Vector3 value { get { return transform.localEulerAngles; } set { transform.localEulerAngles = value; } }
    protected override void Sample(float f) { value = Lerp(from, to, f); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    float _alpha = 1f;

    /// <summary>The alpha of the UIWidget on this object when there is one.</summary>
    public float value
    {
        get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.alpha : _alpha; }
        set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; else _alpha = value; }
    }

    protected override void Sample(float f) { value = from + (to - from) * f; }
}
