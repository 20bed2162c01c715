/*
 * On ball contact, marks the holder used and has BlockManager erase a line of this kind from the
 * holder's cell.
 */
using UnityEngine;

public class BeamItem : FieldItem {
	public int kind = 0;
	public int power = 1;

	protected override void ActiveAbility(Collider2D col)
	{
		Ball ball = col.GetComponent<Ball>();

		holder.used = true;
		Singleton<BlockManager>.Instance.EraseLine(kind, holder.mapX, holder.mapY, ball.power);
	}
}
