using UnityEngine;

/// <summary>
/// MainScene's starter: loads the tables and the PVP data when the main menu starts, then the
/// menu is ready for touches.
/// </summary>
public class SceneMain : MonoBehaviour
{
    public enum UI_STATE
    {
        LOADING,
        READY_TOUCH
    }

    public UI_STATE m_UI_SATATE = UI_STATE.LOADING;
    /// <summary>The main menu's PVP button, which makes the PVP popup.</summary>
    public TempStageSelector pvpSelector;

    void Start()
    {
        Singleton<DataManager>.Instance.Table_Load();
        Singleton<PVP_SystemSupport>.Instance.DataInit();
        m_UI_SATATE = UI_STATE.READY_TOUCH;
    }

    public void Open_PVP_Popup()
    {
        pvpSelector.Make_PVP_Popup();
    }
}
