// Stands in for NGUI's UIPlayTween and UIPlaySound.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
    /// <summary>Whose tweens play; this object when null.</summary>
    public GameObject tweenTarget;

    public void Play(bool forward)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        foreach (UITweener t in go.GetComponents<UITweener>()) t.Play(forward);
    }
}

public class UIPlaySound : MonoBehaviour
{
    public AudioClip audioClip;
    public float volume = 1f;
    /// <summary>How many times Play ran.</summary>
    public int playCount;

    public void Play() { playCount++; }
}
