/*
 * Copy ball that reports through CopyDownTrigger, then destroys itself.
 */
using UnityEngine;

public class CopyBall : Ball {

    public override void DownTrigger()
    {
        Singleton<BallManager>.Instance.CopyDownTrigger(this);
        Destroy(gameObject);
    }
}
