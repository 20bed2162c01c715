using UnityEngine;

/// <summary>
/// The shop popup of the game scene: tab 0 turns stage money into gems (ExchangeUI), tab 1 lists
/// the balls (BallUI). It holds the game while it is open.
/// </summary>
public class ScriptPopupShopLite : MonoBehaviour
{
    public PopupParent PopPa;
    public GameObject[] tabs;

    public void Open(PopupParent _popPa, int _tab)
    {
        PopPa = _popPa;
        for (int i = 0; i < tabs.Length; i++)
            tabs[i].SetActive(i == _tab);
    }

    /// <summary>True when the gems cover the price; else the poor popup opens.</summary>
    public bool BuyBallCheck(int _price)
    {
        if (Net_ST.I.INVEN_GEM >= _price) return true;

        PopPa.PoorPopup();
        return false;
    }

    /// <summary>Closes the shop; the game goes on with the ball equipped now.</summary>
    public void Close()
    {
        Destroy(gameObject);
        Singleton<BallManager>.Instance.UpdateBall();
        if (Singleton<BallManager>.Instance.GameState == (int)GlobalDefines.g_GameState.POPUP)
            Singleton<BallManager>.Instance.GameState = (int)GlobalDefines.g_GameState.WAIT;
    }
}
