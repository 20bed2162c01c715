using UnityEngine;
using System.Collections;

public delegate void VideoCallback();

/// <summary>
/// The game's ads over the ad network (G.Ads): the interstitial between games and the reward
/// video, and the clock of the in-game ad airship.
/// </summary>
public class PersonalADManager : Singleton<PersonalADManager>
{
    public bool InGameAdShowing;
    /// <summary>Game time since the last airship ad was watched; PopupParent counts it.</summary>
    public float TimeForAirship;

    /// <summary>Counts a game end and answers whether an interstitial is due: none for the first
    /// Public_Ad_CheckPoint ends, then one every Public_Ad_Round ends; never with NoAds.</summary>
    public bool CheckAdShow()
    {
        int count = int.Parse(Net_ST.I.LOADTEXT("AdCheckCount", "0")) + 1;
        Net_ST.I.SAVETEXT("AdCheckCount", count.ToString());

        if (Singleton<PlayerManager>.Instance.NoAds) return false;
        if (count < GlobalDefines.Public_Ad_CheckPoint) return false;
        return (count - GlobalDefines.Public_Ad_CheckPoint) % GlobalDefines.Public_Ad_Round == 0;
    }

    /// <summary>Plays an interstitial (the one kind its caller asks for); a caller yields on it.</summary>
    public IEnumerator ShowAd(bool _interstitial, string _place)
    {
        return G.Ads.InterstitialAd.ProcessShow(_place);
    }

    /// <summary>Plays a reward video with a loading popup under _parent, then calls _success or _fail.</summary>
    public void RewardVideoAd(Transform _parent, VideoCallback _success, VideoCallback _fail, string _place)
    {
        StartCoroutine(RewardVideo(_parent, _success, _fail, _place));
    }

    IEnumerator RewardVideo(Transform _parent, VideoCallback _success, VideoCallback _fail, string _place)
    {
        GameObject loading = STM.I.PopupLoading(_parent);
        bool watched = false;
        yield return G.Ads.RewardVideoAd.ProcessShow(_place, ok => watched = ok);
        Destroy(loading);

        if (watched)
            _success();
        else
            _fail();
    }
}
