/*
 * Shielded ball whose first DownTrigger only sets Bounced and hides the shield. Later triggers go
 * straight to BallManager.DownTrigger, without the base reset or field count change.
 */
using UnityEngine;

public class BounceBall : Ball
{
    [System.NonSerialized]public bool Bounced = false;

    public SpriteRenderer shield;

    void Start()
    {
	
	}

    public override void DownTrigger()
    {
        if (!Bounced)
        {
            Debug.Log(gameObject.name + "Down Trigger / Not Bounced");
            Bounced = true;
            shield.gameObject.SetActive(false);
            return;
        }
        else
        {
            Debug.Log(gameObject.name + "Down Trigger / Bounced");
            Singleton<BallManager>.Instance.DownTrigger(this);
        }
    }
}
