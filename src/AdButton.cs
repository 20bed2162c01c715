using UnityEngine;

/// <summary>
/// The button of an ad offer (the airship's): the popup root that its ad popups go under, and the
/// heart waits that an ad offer stands for.
/// </summary>
public class AdButton : MonoBehaviour
{
    public enum HeartType
    {
        HEART,
        HEART2
    }

    public GameObject m_PopupParent;
}
