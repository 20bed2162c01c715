using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The popup root of the game scene: the shop, the poor popup, the rating popup and the stage
/// clear popup open under it, and the ad airship flies under it once PersonalADManager's clock
/// reaches g_AdAirshipReadyTime of play.
/// </summary>
public class PopupParent : MonoBehaviour
{
    public GameObject airship;
    public GameObject airshipSample;
    public GameObject m_StageClearPopup;
    public GameObject StarUI;
    public GameObject shopLiteSample;
    public GameObject poorPopup;
    public GameObject starRatingPopup;

    void Update()
    {
        // The airship is gone once its flight has ended.
        if (airship != null && !airship.GetComponent<TweenPosition>().enabled && airship.GetComponent<TweenPosition>().tweenFactor >= 1f)
            Destroy(airship);

        int state = Singleton<BallManager>.Instance.GameState;
        if (airship == null && Singleton<BlockManager>.Instance.NowMode != BlockManager.GameMode.PVP
            && !Singleton<BlockManager>.Instance.gameCleared
            && state >= (int)GlobalDefines.g_GameState.WAIT && state <= (int)GlobalDefines.g_GameState.SHOOT)
        {
            Singleton<PersonalADManager>.Instance.TimeForAirship += Time.deltaTime;
            if (Singleton<PersonalADManager>.Instance.TimeForAirship >= GlobalDefines.g_AdAirshipReadyTime)
            {
                airship = Instantiate(airshipSample);
                airship.name = "AdAirship";
                airship.GetComponent<AdAirship>().Init(transform);
            }
        }

        // A reward still waiting for its stars (the airship went before they landed) is paid now.
        StarUI ui = StarUI.GetComponent<StarUI>();
        if (ui.lateUpdateStar > 0 && !ui.UpdateLater && (airship == null || airship.GetComponent<AdAirship>() == null))
            StarAddEffect(ui.lateUpdateStar);
    }

    public void ShopLitePopup(int _tab)
    {
        GameObject shop = Instantiate(shopLiteSample);
        shop.name = "ShopLitePopup";
        shop.transform.parent = transform;
        shop.transform.localScale = shopLiteSample.transform.localScale;
        shop.transform.localPosition = Vector3.zero;
        shop.GetComponent<ScriptPopupShopLite>().Open(this, _tab);
    }

    /// <summary>Tells the player the gems are short; the game (and the continue countdown) holds
    /// until it is closed, then the game state is put back as it was.</summary>
    public void PoorPopup()
    {
        poorPopup.SetActive(true);
        StartCoroutine(HoldWhilePoor(Singleton<BallManager>.Instance.GameState));
    }

    IEnumerator HoldWhilePoor(int _state)
    {
        while (poorPopup.activeSelf)
            yield return null;

        ContinueUI continueUI = FindObjectOfType<ContinueUI>();
        if (continueUI != null)
            continueUI.poorPause = false;
        Singleton<BallManager>.Instance.GameState = _state;
    }

    public void OpenStarRatingPopup()
    {
        starRatingPopup.SetActive(true);
    }

    /// <summary>Plays the airship's reward video; the callback runs when it was watched.</summary>
    public void ShowAd_Airship(Action _callback)
    {
        Singleton<PersonalADManager>.Instance.RewardVideoAd(transform, () =>
        {
            TrackingDataReport.InGameAirshipAd++;
            _callback();
        }, () => Destroy(airship), "비행선");
    }

    /// <summary>Pays the gems and counts StarUI's label up to the new total, one a frame (UpdateLater
    /// holds the label meanwhile).</summary>
    public void StarAddEffect(int _value)
    {
        StarUI ui = StarUI.GetComponent<StarUI>();
        ui.UpdateLater = true;
        ui.lateUpdateStar = _value;
        Singleton<PlayerManager>.Instance.AddStar(_value);
        StartCoroutine(CountStars(ui));
    }

    IEnumerator CountStars(StarUI _ui)
    {
        while (_ui.lateUpdateStar > 0)
        {
            _ui.lateUpdateStar--;
            _ui.starText.text = (Net_ST.I.INVEN_GEM - _ui.lateUpdateStar).ToString();
            yield return null;
        }
        _ui.UpdateLater = false;
    }
}
