using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 스테이지 맵에서 현재 도전 중인 스테이지를 표시하고 목적지 스테이지로 이동하는 플래그.
/// </summary>
public class LastUnClearedStageFlag : MonoBehaviour
{
    public enum IconType
    {
        Normal,
        NoAds
    }
    private static bool playAnimation;
    /// <summary>
    /// Static, so every flag shares one icon type. Start resets it to Normal, or to NoAds when the
    /// player has NoAds.
    /// </summary>
    private static IconType mIconType = IconType.Normal;

    [SerializeField] private UISprite normalIconSprite;
    [SerializeField] private UISprite noAdsIconSprite;

    public static bool PlayAnimation
    {
        get
        {
            return playAnimation;
        }

        set
        {
            playAnimation = value;
        }
    }

    public bool CoroutineRunning;

    private Coroutine moveCoroutine;
    private float _moveSpeed = 0.07f;

    public void ChangeNoAdsVersion()
    {
        mIconType = IconType.NoAds;
        ChangeIcon();
    }

    public void ChangeNormalVersion()
    {
        mIconType = IconType.Normal;
        ChangeIcon();
    }

    public void Start()
    {
        mIconType = IconType.Normal;

        if (Singleton<PlayerManager>.Instance.NoAds)
        {
            mIconType = IconType.NoAds;
        }

        normalIconSprite.gameObject.SetActive(mIconType == IconType.Normal);
        noAdsIconSprite.gameObject.SetActive(mIconType == IconType.NoAds);
    }

    private void ChangeIcon()
    {
        normalIconSprite.gameObject.SetActive(mIconType == IconType.Normal);
        noAdsIconSprite.gameObject.SetActive(mIconType == IconType.NoAds);
    }

    /// <summary>
    /// 플래그를 시작 위치에 배치함
    /// </summary>
    public void Init(Vector3 startPosition)
    {
        // Start and ChangeIcon both need the two icon sprites, so a flag without them is hidden
        // and not placed.
        if (normalIconSprite == null || noAdsIconSprite == null )
        {
            Debug.LogError("인스펙터 창에서 아이콘을 넣어주세요");
            gameObject.SetActive(false);
            return;
        }
        
        transform.localPosition = startPosition;
    }

    /// <summary>
    /// 스테이지 탑에서 사용. 이전에 깬 스테이지에서 가장 최근의 스테이지로 이동함.
    /// </summary>
    /// <param name="start">현재 위치의 스테이지</param>
    /// <param name="dest">가려는 스테이지</param>
    public void GoToDestination(Transform start, Transform dest, Action action = null)
    {
        // The handle is kept so StopMove can end this run. A second call replaces it.
        moveCoroutine = StartCoroutine(MoveToDestStage(start, dest, action));
    }

    public void StopMove(Action action = null)
    {
        // When stopped here, the callback given to GoToDestination never runs. The one passed to
        // StopMove runs in its place.
        StopCoroutine(moveCoroutine);
        CoroutineRunning = false;

        if (action != null)
            action();
    }

    

    /// <param name="start">이긴 스테이지. 현재 위치</param>
    /// <param name="dest">가려는 스테이지</param>
    private IEnumerator MoveToDestStage(Transform start, Transform dest, Action action = null)
    {
        // The heading is computed once, so the flag never re-aims if start or dest moves during
        // the trip.
        Vector3 direction = (dest.localPosition - start.localPosition).normalized;
        float distance = Vector3.Distance(start.localPosition, dest.localPosition);

        float xInterval = 70;
        Vector3 position = new Vector3(0, 0, 0);

        CoroutineRunning = true;

        // Distance is measured from a point 70 to the right of the flag, not from the flag itself.
        while (distance >= 1f)
        {
            position = transform.localPosition + Vector3.right * xInterval;

            // Translate works in the flag's own space and moves 0.07 units per second along the
            // heading.
            transform.Translate(direction * Time.deltaTime * _moveSpeed);
            distance = Vector3.Distance(position, dest.localPosition);
            Debug.Log(distance + "direction" +direction);
            yield return null;
        }

        // The callback runs while CoroutineRunning is still true.
        if (action != null)
            action();

        CoroutineRunning = false;
    }

}
