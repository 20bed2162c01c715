/*
 * Flies an ad airship across the play area at a random height, loops a TV icon animation on it,
 * and pays out a star reward once its ad has been shown. OnEnable picks the height and starts both
 * the TweenPosition flight and the icon coroutine. Init must run first so that popupParent, which
 * ShowAd relies on, is found on the new parent. ShowAd works once per airship: it freezes the
 * flight and asks the popup parent to show the ad. Its completion callback hands over the reward
 * and starts AnimationGetStar, which scatters the star objects, waits two seconds and sends the
 * airship off the left side at its original height. Update destroys the airship as soon as the
 * game is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdAirship : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> stars;
    [SerializeField]
    private GameObject starContainer;

    [SerializeField]
    private UIPlayTween tweener;
    [SerializeField]
    private new Animation animation;
    [SerializeField]
    private PopupParent popupParent;

    public AdButton adButton;
    public GameObject TvIcon_1;
    public GameObject TvIcon_2;
    public GameObject TvIcon_3;

    float StartYPosition;
    public bool AdShowed = false;
    int rewardValue = 20;

    private void OnEnable()
    {
        // The height is drawn once per enable and reused by AnimationGetStar, so the airship
        // leaves at the same height it flew in at.
        StartYPosition = Random.Range(-325f, 235f);
        transform.localPosition = new Vector3(0, StartYPosition, 0);

        // The flight runs from x 470 to x -550; the speed comes from the TweenPosition's own
        // duration.
        GetComponent<TweenPosition>().from = new Vector3(470f, StartYPosition, 0f);
        GetComponent<TweenPosition>().to = new Vector3(-550f, StartYPosition, 0f);
        tweener.Play(true);
        StartCoroutine(TvEffectPlay());
    }

    /// <summary>
    /// The parent is expected to carry a PopupParent component, and the ad button is pointed at the
    /// same object.
    /// </summary>
    public void Init(Transform parentTransform)
    {
        transform.parent = parentTransform;
        adButton.m_PopupParent = parentTransform.gameObject;
        popupParent = transform.parent.GetComponent<PopupParent>();
    }

    private void Update()
    {
        // This is checked every frame, so a cleared game removes the airship even in mid-flight or
        // during the reward animation.
        if(Singleton<BlockManager>.Instance.gameCleared)
        {
            Destroy(gameObject);
            return;
        }
    }

    /// <summary>
    /// The loop runs while the object is active. Icon 1 grows, then shrinks while icon 3 scales and
    /// fades in; icon 2 then takes over the same way. One cycle lasts 2 × (1.5 s + the icon 1 scale
    /// duration).
    /// </summary>
    IEnumerator TvEffectPlay()
    {
        // The icon 1 scale duration is used as the gap for both swaps, including icon 2's.
        float delay = TvIcon_1.GetComponent<TweenScale>().duration;
        TweenScale icon1Scale = TvIcon_1.GetComponent<TweenScale>();
        TweenScale icon2Scale = TvIcon_2.GetComponent<TweenScale>();
        TweenAlpha icon3Alpha = TvIcon_3.GetComponent<TweenAlpha>();
        TweenScale icon3Scale = TvIcon_3.GetComponent<TweenScale>();
        float imageChangeDelay = 1.5f;

        while (gameObject.activeSelf)
        {
            TvIcon_1.SetActive(true);
            TvIcon_2.SetActive(false);
            icon1Scale.enabled = true;
            icon1Scale.PlayForward();
            yield return new WaitForUnscaledSeconds(imageChangeDelay);
            icon1Scale.PlayReverse();
            icon3Alpha.PlayForward();
            icon3Scale.PlayForward();
            yield return new WaitForUnscaledSeconds(delay);
            icon1Scale.enabled = false;
            TvIcon_1.SetActive(false);
            TvIcon_2.SetActive(true);
            icon2Scale.enabled = true;
            icon2Scale.PlayForward();
            icon3Alpha.PlayReverse();
            icon3Scale.PlayReverse();
            yield return new WaitForUnscaledSeconds(imageChangeDelay);
            icon2Scale.PlayReverse();
            icon3Alpha.PlayForward();
            icon3Scale.PlayForward();
            yield return new WaitForUnscaledSeconds(delay);
            icon2Scale.enabled = false;
            icon3Alpha.PlayReverse();
            icon3Scale.PlayReverse();
            TvIcon_2.SetActive(false);
            TvIcon_1.SetActive(true);
        }
    }

    public void DestroyThis()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// AdShowed blocks a second tap, and this class never resets it, so one airship rewards at most
    /// once.
    /// </summary>
    public void ShowAd()
    {
        if (AdShowed)
            return;

        AdShowed = true;
        Singleton<PersonalADManager>.Instance.InGameAdShowing = true;
        // Disabling the tween freezes the airship where it was tapped. AnimationGetStar later
        // restarts the flight from that spot.
        GetComponent<TweenPosition>().enabled = false;

        popupParent.ShowAd_Airship(() =>
        {
            // This runs only when ShowAd_Airship invokes the callback. It resets the manager's
            // airship timer and passes the reward amount to the StarUI.
            Singleton<PersonalADManager>.Instance.TimeForAirship = 0;
            popupParent.StarUI.GetComponent<StarUI>().lateUpdateStar = rewardValue;

            StartCoroutine(AnimationGetStar());
        });
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so each star starts at an offset
    /// with x in -45..44 and y in -35..34.
    /// </summary>
    public IEnumerator AnimationGetStar()
    {
        starContainer.SetActive(true);
        Vector3 startPosition = new Vector3();

        float x = 0f;
        float y = 0f;

        // The target is found by the object name "StarUI", and each star is handed it through
        // UTIL_X추적 and UTIL_Y추적.
        GameObject dest = GameObject.Find("StarUI");
        for(int i = 0; i < stars.Count; i++)
        {
            x = Random.Range(-45, 45);
            y = Random.Range(-35, 35);
            startPosition.x = x;
            startPosition.y = y;
            stars[i].transform.localPosition = startPosition;
            stars[i].GetComponent<NGUI_MYSET>().UTIL_X추적(dest);
            stars[i].GetComponent<NGUI_MYSET>().UTIL_Y추적(dest);
        }

        yield return new WaitForUnscaledSeconds(2.0f);

        // After the two-second wait, the flight resumes from the current position to the exit
        // point over a fixed 1 s.
        GetComponent<TweenPosition>().from = transform.localPosition;
        GetComponent<TweenPosition>().to = new Vector3(-550f, StartYPosition, 0f);
        GetComponent<TweenPosition>().duration = 1.0f;
        this.GetComponent<TweenPosition>().ResetToBeginning();
        this.GetComponent<TweenPosition>().PlayForward();

        // The same rewardValue of 20 is passed to popupParent's star effect.
        popupParent.StarAddEffect(rewardValue);
    }

}
