/*
 * A collectible map item that adds a ball when a Ball-tagged collider touches it or when the
 * inherited OverTrigger fires. While enabled, it copies the rotation of a shared marker object
 * from BlockManager every frame, so every such item turns in step. When a TweenRotation is
 * present, the item turns it off during the POPUP game state. Collection spawns an effect copy,
 * clears the item's blockMap cell and deactivates the object, and OnDisable then stops its
 * coroutines.
 */
using UnityEngine;
using System.Collections;

public class BallAdder : MapHolder
{
    public int id;
    public int feed;
    public GameObject effectSample;
    bool collected = false; //먹었는지

    public GameObject TweenParent=null;
    Vector3 nowEuler;
    public TweenRotation ownTween = null;

    float blockSpeed=300;
    public float Speed = 1;
    // Use this for initialization
    void Start ()
    {
        holderKind = (int)GlobalDefines.g_HolderKind.ITEM;
        ownTween = GetComponent<TweenRotation>();
    }
    IEnumerator RotationCoroutine()
    {
        while(gameObject.activeSelf)
        {
            transform.rotation = TweenParent.transform.rotation;
            yield return null;
        }
    }
    void OnEnable()
    {
        TweenParent = Singleton<BlockManager>.Instance.AdderTweenMarkObject;
        StartCoroutine(RotationCoroutine());
        // Cleared on every enable, so an item that was collected and later re-enabled can be
        // picked up again.
        collected = false;
    }
    void Update()
    {
        if(ownTween != null)
        {
            if (Singleton<BallManager>.Instance.GameState == (int)GlobalDefines.g_GameState.POPUP)
            {
                ownTween.enabled = false;
            }
            else
            {
                ownTween.enabled = true;
            }
        }
    }
    void OnDisable()
    {
        StopAllCoroutines();
    }

    override protected void OverTrigger()
    {
        PlayerGetAdder();
    }
    override protected void MoveVisualize()
    {
        if (!gameObject.activeInHierarchy) return;

        StartCoroutine(SmoothMoveRoutine());
    }

    void PlayerGetAdder()
    {
        Singleton<BallManager>.Instance.ballIngre++;
        GameObject effect = GameObject.Instantiate(effectSample);
        effect.transform.parent = transform.parent;
        effect.transform.localScale = new Vector3(6, 6, 1);
        effect.transform.localPosition = this.transform.localPosition;
        effect.name = "plusBallMessage";
        effect.SetActive(true);

        Singleton<BlockManager>.Instance.blockMap[mapX, mapY] = null;

        // Deactivating runs OnDisable, which stops the rotation and move coroutines.
        gameObject.SetActive(false);
        collected = true;
    }
    IEnumerator SmoothMoveRoutine()
    {
        // The target is the cell's grid position; e.g. mapX 2 and mapY 3 give (-325 + 130, 411 -
        // 198) = (-195, 213).
        Vector3 goal = new Vector3(GlobalDefines.g_BlockStartX + mapX * GlobalDefines.g_BlockTermX,
            GlobalDefines.g_BlockStartY + mapY * GlobalDefines.g_BlockTermY);
        Vector3 direct = goal - transform.localPosition;
        // The speed is chosen so the distance is covered in g_WaveTime (0.343 s). The last frame
        // may overshoot, so the position is snapped to goal afterwards.
        float waveSpeed = direct.magnitude / GlobalDefines.g_WaveTime;

        float rollTime = GlobalDefines.g_WaveTime;
        while(rollTime > 0)
        {
            transform.localPosition += direct.normalized * Time.deltaTime * waveSpeed;
            rollTime -= Time.deltaTime;
            yield return null;
        }
        transform.localPosition = goal;
        moving = false;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (collected) return; //이미 먹은 상태
        if(col.gameObject.tag == "Ball")
        {
            UIPlaySound s = GetComponent<UIPlaySound>();
            if(s.enabled)
            {
                s.Play();
            }
            PlayerGetAdder();
        }
    }
}
