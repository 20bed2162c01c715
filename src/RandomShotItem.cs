/*
 * On ball contact, marks the holder used and rotates the ball's velocity by a random angle between
 * -70 and 70 degrees, keeping its speed.
 */
using UnityEngine;

public class RandomShotItem : FieldItem {
	
	protected override void ActiveAbility(Collider2D col)
	{
		holder.used = true;
		Ball ball = col.transform.GetComponent<Ball>();

		float plus_angle = Random.Range(-70.0f, 70.0f);
		ball.ownBody.velocity = Quaternion.Euler(0, 0, plus_angle) * ball.ownBody.velocity;
	}
}
