/*
 * On ball contact, marks the holder used and has BallManager skip that ball.
 */
using UnityEngine;

public class DeadItem : FieldItem {
    protected override void ActiveAbility(Collider2D col) {
        holder.used = true;
        Ball ball = col.transform.GetComponent<Ball>();
        Singleton<BallManager>.Instance.SkipBall(ball);
    }
}
