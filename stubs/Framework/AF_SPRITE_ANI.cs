// Stands in for the maker's sprite-animation component: a named sprite with per-sprite script
// values, and an animation that plays Length seconds and then pauses.
using System.Collections.Generic;
using UnityEngine;

public class AF_SPRITE_ANI : MonoBehaviour
{
    /// <summary>Script values by sprite name, then key; a host or test fills it.</summary>
    public static Dictionary<string, Dictionary<string, string>> Scripts = new Dictionary<string, Dictionary<string, string>>();

    public string SpriteName = string.Empty;
    public string AnimationName = string.Empty;
    /// <summary>Seconds played of the current animation.</summary>
    public float Frame;
    public float Length = 1f;
    public bool m_isPause;

    public void SetSprite(string name) { SpriteName = name; }

    /// <summary>The current sprite's script value for key, or an empty string.</summary>
    public string GetScript(string key)
    {
        return Scripts.TryGetValue(SpriteName, out var s) && s.TryGetValue(key, out var v) ? v : string.Empty;
    }

    public void SetAnimation(string name)
    {
        AnimationName = name;
        Frame = 0f;
        m_isPause = false;
    }

    public void SetFrame(float frame) { Frame = frame; }

    void Update()
    {
        if (m_isPause) return;
        Frame += Time.deltaTime;
        if (Frame >= Length)
        {
            Frame = Length;
            m_isPause = true;
        }
    }
}
