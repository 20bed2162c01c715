using UnityEngine;

/// <summary>
/// The stage's end popup: cleared, with the stars earned and the stage money, or failed. Its ways
/// on: the next stage (cleared only), replay, and home (the stage map).
/// </summary>
public class StageClearUI : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel moneyLabel;
    /// <summary>The three stars; the earned ones are shown.</summary>
    public GameObject[] stars;
    public GameObject nextButton;

    bool cleared;

    /// <summary>_clear: the stage was cleared (false: failed). _effect: the clear effect plays.</summary>
    public void Init(bool _clear, bool _effect)
    {
        cleared = _clear;
        BlockManager bm = Singleton<BlockManager>.Instance;
        int earned = _clear ? bm.lastStars : 0;
        int stage = bm.nowMap == null ? 0 : bm.nowMap.index + 1;
        titleLabel.text = STM.I.Trans(_clear ? "Stage " + stage + " clear" : "Stage " + stage + " failed");
        moneyLabel.text = _clear ? "+" + bm.lastMoney : string.Empty;
        for (int i = 0; i < stars.Length; ++i) stars[i].SetActive(i < earned);
        nextButton.SetActive(_clear && stage < Singleton<MapDataManager>.Instance.data.Count);
        bm.clearEffect.SetActive(_effect);
    }

    void Update()
    {
        Singleton<BallManager>.Instance.GameState = (int)GlobalDefines.g_GameState.POPUP;
        if (Input.GetKeyUp(KeyCode.Escape)) Home();
    }

    public void NextStage()
    {
        if (!cleared) return;
        gameObject.SetActive(false);
        Singleton<BallManager>.Instance.MakeNewGame(Singleton<BlockManager>.Instance.nowMap.index + 1);
    }

    public void Replay()
    {
        gameObject.SetActive(false);
        Singleton<BallManager>.Instance.MakeNewGame(Singleton<BlockManager>.Instance.nowMap.index);
    }

    public void Home()
    {
        gameObject.SetActive(false);
        Singleton<BallManager>.Instance.ReturnAllBall(true);
        GameObject obj = STM.I.PopupEyecatch(transform.parent, true, "MainScene");
        obj.transform.localPosition = Vector3.zero;
    }
}
