using UnityEngine;

public class WarnUI : MonoBehaviour
{
    public AF_SPRITE_ANI ownAni;
    public GameObject WarnBack;

    private int warnTurn;
    void Start()
    {

    }

    void Update()
    {
        WarnBack.SetActive(Singleton<BlockManager>.Instance.DangerousCheck(1));
        // warnTurn holds the turn the warning last played on, so the animation restarts at most
        // once per turn while danger lasts.
        if(warnTurn != Singleton<BlockManager>.Instance.Turn && Singleton<BlockManager>.Instance.DangerousCheck(1))
        {
            ownAni.gameObject.SetActive(true);
            ownAni.SetFrame(0.0f);
            ownAni.m_isPause = false;
            warnTurn = Singleton<BlockManager>.Instance.Turn;
        }

        // Once the animation pauses it is hidden, while the background stays for as long as danger
        // lasts.
        if(ownAni.m_isPause)
        {
            ownAni.gameObject.SetActive(false);
        }
    }
}
