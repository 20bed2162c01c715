/*
 * On ball contact, rotates the ball's velocity by a random angle within ±power. The angle between
 * the velocity and straight up is then added or subtracted, depending on the ball's horizontal
 * direction.
 */
using UnityEngine;

public class JumpItem : FieldItem {
	public float power = 70.0f;
	
	protected override void ActiveAbility(Collider2D col)
	{
		holder.used = true;
		Ball ball = col.transform.GetComponent<Ball>();

		float upAngle = Vector3.Angle(ball.ownBody.velocity, Vector3.up);

		float plus_angle = Random.Range(-power,power);

		if (ball.ownBody.velocity.x < 0) {
			plus_angle -= upAngle;
		}else{
			plus_angle += upAngle;
		}

		ball.ownBody.velocity = Quaternion.Euler(0, 0, plus_angle) * ball.ownBody.velocity;
	}
}
