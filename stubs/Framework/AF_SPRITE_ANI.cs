// Stands in for the maker's sprite-animation component: named sprites (no sprite scripts ship, so
// GetScript answers empty), and an animation that plays Length seconds and then pauses.
using UnityEngine;

public class AF_SPRITE_ANI : MonoBehaviour
{
    const float Length = 1f;
    /// <summary>Seconds played of the current animation.</summary>
    float _frame;
    public bool m_isPause;

    public void SetSprite(string name) { }

    public string GetScript(string key) { return string.Empty; }

    public void SetAnimation(string name)
    {
        _frame = 0f;
        m_isPause = false;
    }

    public void SetFrame(float frame) { _frame = frame; }

    void Update()
    {
        if (m_isPause) return;
        _frame += Time.deltaTime;
        if (_frame >= Length)
        {
            _frame = Length;
            m_isPause = true;
        }
    }
}
