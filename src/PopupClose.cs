using UnityEngine;

/// <summary>
/// Closes the panel it belongs to: panel when set, else the object it sits under.
/// </summary>
public class PopupClose : MonoBehaviour
{
    public GameObject panel;

    public void DoYourJob()
    {
        (panel != null ? panel : transform.parent.gameObject).SetActive(false);
    }
}
