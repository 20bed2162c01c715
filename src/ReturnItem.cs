/*
 * On ball contact, marks the holder used and reverses the ball's velocity.
 */
using UnityEngine;

public class ReturnItem : FieldItem {
	protected override void ActiveAbility(Collider2D col) {
		holder.used = true;
		Ball ball = col.transform.GetComponent<Ball>();
		ball.ownBody.velocity = -ball.ownBody.velocity;
	}
}
