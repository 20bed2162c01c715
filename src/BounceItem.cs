using UnityEngine;

public class BounceItem : FieldItem {
	protected override void ActiveAbility(Collider2D col) {
		Ball ball = col.transform.GetComponent<Ball>();

		// Only a ball in NONE is switched; otherwise the item stays unused.
		if (ball.bounceState == Ball.BounceState.NONE) {
			ball.bounceState = Ball.BounceState.BOUNCE;
			holder.used = true;
		}
	}
}
