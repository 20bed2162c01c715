// Stands in for NGUI's tweens: UITweener (timing, play directions; plays once, on unscaled time)
// and TweenPosition, TweenScale, TweenRotation, TweenAlpha.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    /// <summary>0 at the start, 1 at the end.</summary>
    public float tweenFactor;
    int _dir = 1;

    void Update()
    {
        tweenFactor += (duration > 0f ? Time.unscaledDeltaTime / duration : 1f) * _dir;
        bool done = _dir > 0 ? tweenFactor >= 1f : tweenFactor <= 0f;
        if (done) tweenFactor = Mathf.Clamp01(tweenFactor);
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
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) { transform.localEulerAngles = Vector3.Lerp(from, to, f); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    /// <summary>The alpha of the UIWidget on this object when there is one.</summary>
    public float value
    {
        set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color.a = value; }
    }

    protected override void Sample(float f) { value = from + (to - from) * f; }
}
