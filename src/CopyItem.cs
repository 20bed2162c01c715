/*
 * On ball contact, spawns a copy of the ball through BallManager and marks the holder used.
 */
using UnityEngine;

public class CopyItem : FieldItem
{
    protected override void ActiveAbility(Collider2D col)
    {
        Ball ball = col.transform.GetComponent<Ball>();

        // Copy balls are never copied again, and they leave the item unused.
        if (ball.kind != Ball.g_BallKind.COPY && ball.kind != Ball.g_BallKind.BOUNCY_COPY)
        {
            Singleton<BallManager>.Instance.MakeCopyBall(ball);
            holder.used = true;
        }
    }
}
