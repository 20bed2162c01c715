/*
 * Button handler for stage and mode selection. StageGo stores the chosen stage and mode in the
 * managers and starts the eyecatch transition to the stage scene. Make_PVP_Popup shows a loading
 * popup and waits until both PVP balance tables report Inited before it instantiates the PVP
 * popup. While it waits, pvpPopupCoroutine blocks repeated taps. FlagSelectPopup and the PVP path
 * both use Make_Popup, which puts a copy of the prefab under PopupParent.
 */
using System.Collections;
using UnityEngine;

public class TempStageSelector : MonoBehaviour
{
    [SerializeField]
    private TweenAlpha multiButtonEffectAlpha;

    [SerializeField]
    private GameObject PVP_Popup;

    [SerializeField]
    private GameObject FlagPopup;

    public Transform PopupParent;
    
    public BlockManager.GameMode selectMode;

    private Coroutine pvpPopupCoroutine;

    public bool IsMultiButton = false;

    // 전 맵을 위해서 한단계 먼~ 맵인 -2로 두어야 한다! 
    public int flumbStage = -2;

    private void Start()
    {
        if(IsMultiButton)
        {
            StartCoroutine(MultiButtonEffect());
        }
    }

    public void StageGo()
    {
        Singleton<PlayerManager>.Instance.furtureStage = flumbStage;
        Singleton<BlockManager>.Instance.NowMode = selectMode;
        STM.I.PopupEyecatch(PopupParent, true, "GameScene_stage");
    }

    public void Make_PVP_Popup()
    {
        // This is non-null while a wait is running, so extra taps are ignored until the popup
        // appears.
        if (pvpPopupCoroutine != null)
            return;

        Singleton<PlayerManager>.Instance.CheckedNewLeague = true;
        pvpPopupCoroutine = this.StartCoroutine(WaitDataInit());
    }

    IEnumerator WaitDataInit()
    {
        GameObject loading = STM.I.PopupLoading(PopupParent);
        // One frame first, so that StartCoroutine has returned and set pvpPopupCoroutine before the end clears it.
        yield return null;
        // There is no time limit: until both tables report Inited, the loading popup stays up and
        // further taps are ignored.
        while (!Singleton<PVP_SystemSupport>.Instance.EntryBalance.Inited() || !Singleton<PVP_SystemSupport>.Instance.BalanceData.Inited())
        {
            yield return null;
        }

        GameObject.Destroy(loading);
        Make_Popup(PVP_Popup);
        pvpPopupCoroutine = null;
    }

    public GameObject FlagSelectPopup()
    {
        return Make_Popup(FlagPopup);
    }

    GameObject Make_Popup(GameObject _Prefab)
    {
        // The copy is activated explicitly, takes its scale from PopupParent and is placed at the
        // parent's origin.
        GameObject _popup = GameObject.Instantiate(_Prefab);
        _popup.SetActive(true);
        _popup.transform.parent = PopupParent;
        _popup.transform.localScale = PopupParent.localScale;
        _popup.transform.localPosition = Vector3.zero;

        return _popup;
    }

    private IEnumerator MultiButtonEffect()
    {
        // The alpha is set to 0 first. Each cycle then fades forward, waits 5 s, fades back and
        // waits 5 s again.
        multiButtonEffectAlpha.value = 0f;

        while (gameObject.activeSelf)
        {
            multiButtonEffectAlpha.PlayForward();
            yield return new WaitForUnscaledSeconds(5f);
            multiButtonEffectAlpha.PlayReverse();
            yield return new WaitForUnscaledSeconds(5f);
        }
    }
}
