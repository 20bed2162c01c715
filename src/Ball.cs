/*
 * Runs a 2D physics ball. Each frame it spins while moving and nudges nearly horizontal motion up
 * or down. It also pushes slow powered balls forward, marks the ball stopped after long slow
 * motion, and recentres it if it strays too far. RollToPoint moves the ball in a straight line to
 * a goal through a coroutine, then resets its physics and reports to BallManager.DownCallback.
 * DownTrigger ends the ball's run and hands it to BallManager, unless a pending BOUNCE state
 * absorbs that trigger. The component properties fetch their component on first use and cache it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ball : MonoBehaviour
{
    #region variable
    #region enum_type
    /// <summary>
    /// Update shows bounceSignObject only in BOUNCE, and DownTrigger turns BOUNCE into BOUNCED
    /// instead of ending the run, so a ball in BOUNCE survives one down trigger.
    /// </summary>
    public enum BounceState
    {
        NONE,
        BOUNCE,
        BOUNCED      
    }
    public enum g_BallKind
    {
        BASE,
        COPY,
        BOUNCE,
        BOUNCY_COPY,
        END
    }
    #endregion

    public bool isRunning = false;
    public bool isDivided = false;
    public BounceState bounceState = BounceState.NONE;
    public GameObject bounceSignObject = null;
    public int id = 0;
    public g_BallKind kind = g_BallKind.BASE;

    [System.NonSerialized] Rigidbody2D body;
    [System.NonSerialized]	CircleCollider2D colly;
    SpriteRenderer face;
    [System.NonSerialized] TrailRenderer trail;
    Vector3 goalPoint;
    /// <summary>
    /// Nonzero power enables the forward push in Update; Block uses it as the damage of each hit.
    /// </summary>
    public int power = 0;

    /// <summary>
    /// Set by Freeze and cleared by UnFreeze; while set, the stop timer in Update does not run.
    /// </summary>
    bool freeze = false;
    public bool stoped = false;
    bool rolled = false;
    float rollSpeed = GlobalDefines.g_BallSpeed * 3;
    /// <summary>
    /// Seconds of continuous slow motion; Block resets it to zero on every ball collision.
    /// </summary>
    public float stopTimer = 0.0f;
    Vector2 freezeVec = new Vector2();
    #endregion

    #region property
    /// <summary>
    /// The getter looks up the component only while the cache is null, so a value given to the
    /// setter is kept until it is cleared.
    /// </summary>
    public Rigidbody2D ownBody
    {
        get
        {
            if (body == null) {
                body = GetComponent<Rigidbody2D>();
            }

            return body;
        }
        set
        {
            body = value;
        }
    }

    public CircleCollider2D ownCollider
    {
        get
        {
            if (colly == null) {
                colly = GetComponent<CircleCollider2D>();
            }

            return colly;
        }
        set
        {
            colly = value;
        }
    }

    private void OnDisable()
    {
        isRunning = false;
    }

    public SpriteRenderer ownSprite
    {
        get
        {
            if(face == null)
            {
                face = GetComponent<SpriteRenderer>();
            }

            return face;
        }
        set
        {
            face = value;
        }
    }

    public TrailRenderer ownTrail
    {
        get
        {
            if(trail == null)
            {
                trail = GetComponent<TrailRenderer>();
            }

            return trail;
        }
        set
        {
            trail = value;
        }
    }
    #endregion

    #region updator
    void Update()
    {
        // bounceSignObject must be assigned, since it is used every frame without a null check.
        bounceSignObject.SetActive(bounceState == BounceState.BOUNCE);

        if (!stoped)
        {
            if (ownBody.velocity.magnitude > 1.0f)
            {
                // Spins at 1080 degrees per second while speed is above 1.
                transform.localEulerAngles += new Vector3(0, 0, Time.deltaTime * 360 * 3);
            }
        }


        if (ownBody != null)
        {
            // If the heading is mostly horizontal (|x| ≥ 0.1 and |y| < 0.1 after normalising), a
            // unit vertical force is added in the direction y already points. For velocity (10,
            // 0.5), normalised y ≈ 0.05 > 0, so the force is (0, 1). A zero velocity normalises to
            // zero, fails the x test and gets no push.
            if(!(-0.1f < ownBody.velocity.normalized.x && ownBody.velocity.normalized.x < 0.1f))
            {
                if (-0.1f < ownBody.velocity.normalized.y && ownBody.velocity.normalized.y < 0.1f)
                {
                    if (ownBody.velocity.normalized.y < 0.0f)
                    {
                        ownBody.AddForce(new Vector2(0, -1));
                    }
                    else if (ownBody.velocity.normalized.y > 0.0f)
                    {
                        ownBody.AddForce(new Vector2(0, 1));
                    }
                    else if (ownBody.transform.localPosition.y > 2.5)
                    {
                        ownBody.AddForce(new Vector2(0, -1));
                    }
                    else
                    {
                        ownBody.AddForce(new Vector2(0, 1));
                    }

                }
            }


            if (power != 0 && !ownCollider.isTrigger)
            {
                // A powered, non-trigger ball with no gravity and a speed below √60 ≈ 7.75 gets a
                // force of 5 along its current heading.
                if (ownBody.velocity.sqrMagnitude < 60.0f && ownBody.gravityScale == 0.0)
                {
                    ownBody.AddForce(ownBody.velocity.normalized * 5);
                }
            }

            // The ball is marked stopped only when it is not rolling, frozen or already stopped.
            // Its speed must stay below √5 ≈ 2.24 for more than 3 s, and any faster frame restarts
            // the count.
            if (!rolled && !freeze && !stoped)
            {
                if (ownBody.velocity.sqrMagnitude < 5.0f)
                {
                    stopTimer += Time.deltaTime;
                    if (stopTimer > 3.0f)
                    {
                        stoped = true;
                    }
                }
                else
                {
                    stopTimer = 0.0f;
                }
            }
        }

        if (transform.localPosition.x > 1000 || transform.localPosition.x < -1000 || transform.localPosition.y > 1000 || transform.localPosition.y < -1000)
        {
            // Only position and gravity are reset here; velocity is kept.
            transform.localPosition = new Vector3(0, 0);
            ownBody.gravityScale = 0.0f;
        }
    }
    #endregion

    #region method
    public void RollToPoint(Vector3 _goal)
    {
        goalPoint = _goal;
        // rolled pauses the stop timer until RollRoutine finishes.
        rolled = true;
        StartCoroutine(RollRoutine());
    }

    IEnumerator RollRoutine()
    {
        // The direction is fixed at the start. Rolling a distance of 30 at rollSpeed 15 runs for
        // 30/15 − 0.01 = 1.99 s.
        Vector3 direction = goalPoint - transform.localPosition;
        float rollTime = direction.magnitude / rollSpeed - 0.01f;
        while (rollTime > 0.0f)
        {
            // No time is used up while shootFreeze is set, so the roll pauses rather than being
            // shortened.
            if (!Singleton<BallManager>.Instance.shootFreeze)
            {
                transform.localPosition += direction.normalized * Time.deltaTime * rollSpeed;
                rollTime -= Time.deltaTime;
            }

            yield return null;
        }

        rolled = false;
        // Snaps exactly onto the goal to remove the leftover of the per-frame steps before Refresh
        // and the BallManager callback.
        transform.localPosition = goalPoint;
        Refresh();
        Singleton<BallManager>.Instance.DownCallback(this);
    }

    public void Freeze()
    {
        // The guard keeps a second call from overwriting the saved velocity with zero.
        if (!freeze)
        {
            freezeVec = ownBody.velocity;
            ownBody.velocity = Vector2.zero;
            freeze = true;
        }
    }

    public void UnFreeze()
    {
        if (freeze)
        {
            ownBody.velocity = freezeVec;
            freeze = false;
        }
    }

    /// <summary>
    /// Checks each axis on its own: it passes when the new direction has the same sign as the
    /// origin, and zero matches only zero. The result is true if either axis passes; for example,
    /// origin (1, −1) and new (−1, −2) pass on y.
    /// </summary>
    bool DirectCheck(Vector3 _origin, Vector3 _newDirection)
    {
        bool xPass = false;
        bool yPass = false;

        if (_origin.x > 0.0f)
        {
            if (_newDirection.x > 0.0f)
            {
                xPass = true;
            }
        }

        else if (_origin.x == 0.0f)
        {

            if (_newDirection.x == 0.0f)
            {
                xPass = true;
            }
        }
        else
        {

            if (_newDirection.x < 0.0f)
            {
                xPass = true;
            }
        }


        if (_origin.y > 0.0f)
        {
            if (_newDirection.y > 0.0f)
            {
                yPass = true;
            }
        }
        else if (_origin.y == 0.0f)
        {
            if (_newDirection.y == 0.0f)
            {
                yPass = true;
            }
        }
        else
        {
            if (_newDirection.y < 0.0f)
            {
                yPass = true;
            }
        }

        return xPass || yPass;
    }

    public void Refresh()
    {
        ownBody.velocity = Vector2.zero;
        transform.localEulerAngles = Vector3.zero;
        ownBody.gravityScale = 0.0f;
    }

    /// <summary>
    /// BallManager.DownTrigger receives the ball only after the field count drops and the ball is
    /// reset.
    /// </summary>
    public virtual void DownTrigger()
    {
        if (bounceState == BounceState.BOUNCE)
        {
            bounceState = BounceState.BOUNCED;
            return;
        }
        Singleton<BallManager>.Instance.ballCountInField--;
            Refresh();
        // Places the ball on y = 0 with x held to the range −343…343.
        ownBody.transform.localPosition = new Vector3(Mathf.Clamp(ownBody.transform.localPosition.x, -343, 343), 0);
        // As a trigger the ball no longer collides with blocks, and the power push in Update
        // stops.
        ownCollider.isTrigger = true;
            isRunning = false;
            Singleton<BallManager>.Instance.DownTrigger(ownBody.gameObject.GetComponent<Ball>());
    }

    #endregion
}
