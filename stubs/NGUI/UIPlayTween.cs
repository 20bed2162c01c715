// Stands in for NGUI's UIPlayTween and UIPlaySound.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
    /// <summary>Plays this object's tweens.</summary>
    public void Play(bool forward)
    {
        foreach (UITweener t in GetComponents<UITweener>()) t.Play(forward);
    }
}

public class UIPlaySound : MonoBehaviour
{
    public float volume = 1f;

    public void Play() { }
}
