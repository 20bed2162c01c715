using System.Collections;
using UnityEngine;

/// <summary>
/// MainScene's starter: loads the tables and the PVP data when the main menu starts, then the
/// menu is ready for touches; once the map's slots are laid out, it stands the map's flag on the
/// current stage, or walks it there from the stage just cleared.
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

    IEnumerator Start()
    {
        Singleton<DataManager>.Instance.Table_Load();
        Singleton<PVP_SystemSupport>.Instance.DataInit();
        m_UI_SATATE = UI_STATE.READY_TOUCH;
        yield return null;
        LastUnClearedStageFlag flag = FindObjectOfType<LastUnClearedStageFlag>();
        int mark = Singleton<PlayerManager>.Instance.stageMark;
        Transform now = Slot(mark), from = LastUnClearedStageFlag.PlayAnimation ? Slot(mark - 1) : null;
        flag.Init(now.parent.localPosition + (from != null ? from : now).localPosition);
        if (from != null) flag.GoToDestination(from, now);
        LastUnClearedStageFlag.PlayAnimation = false;
    }

    /// <summary>The map's slot that shows stage id.</summary>
    static Transform Slot(int id)
    {
        foreach (StageSlot s in FindObjectsOfType<StageSlot>()) if (s.id == id) return s.transform;
        return null;
    }

    public void Open_PVP_Popup()
    {
        pvpSelector.Make_PVP_Popup();
    }
}
