using UnityEngine;

/// <summary>
/// Copy ball with a one-time shield. The first DownTrigger hides it; the next reports through
/// CopyDownTrigger and destroys the object.
/// </summary>
public class BounceCopyBall : Ball
{
    public SpriteRenderer shield;

    bool once = false;
    public bool Once
    {
        get
        {
            return once;
        }
        // Setting true hides the shield at once, and Start also hides it if once was set before
        // the first frame.
        set
        {
            once = value;
            if(once)
            {
                shield.gameObject.SetActive(false);
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        if (once)
        {
            shield.gameObject.SetActive(false);
        }
    }

    public override void DownTrigger()
    {
        if (!once)
        {
            once = true;
            shield.gameObject.SetActive(false);
        }
        else
        {
            Singleton<BallManager>.Instance.CopyDownTrigger(this);
            Destroy(gameObject);
        }
    }
}
