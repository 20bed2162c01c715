/*
 * Turns a ball back off one side of a trigger area. When a collider tagged Ball enters or stays
 * inside, one component of the Ball's ownBody velocity is negated: x when horizontal is set, y
 * otherwise. The flip happens only while the ball still moves toward the side chosen by plus. A
 * ball already heading away keeps its course even while it still overlaps the trigger.
 */
using UnityEngine;

public class MirrorWall : MonoBehaviour
{
	/// <summary>
	/// True reflects balls moving in the positive direction (right or up); false reflects those
	/// moving in the negative direction.
	/// </summary>
	public bool plus = false;
    public bool horizontal = false;

    void Start()
    {

    }

    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D _col)
    {
        if (_col.gameObject.tag == "Ball")
        {
            Ball ball = _col.gameObject.GetComponent<Ball>();
            if (horizontal)
            {
                if (plus)
                {
                    // Example: a velocity of (3, 2) becomes (-3, 2). A velocity of (-3, 2) is left
                    // alone, so repeated trigger calls cannot flip it back.
                    if (ball.ownBody.velocity.x > 0)
                    {
                        ball.ownBody.velocity = new Vector2(-ball.ownBody.velocity.x, ball.ownBody.velocity.y);
                    }
                }
                else
                {
                    if (ball.ownBody.velocity.x < 0)
                    {
                        ball.ownBody.velocity = new Vector2(-ball.ownBody.velocity.x, ball.ownBody.velocity.y);
                    }
                }
            }
            else
            {
                if (plus)
                {
                    if (ball.ownBody.velocity.y > 0)
                    {
                        ball.ownBody.velocity = new Vector2(ball.ownBody.velocity.x, -ball.ownBody.velocity.y);
                    }
                }
                else
                {
                    if (ball.ownBody.velocity.y < 0)
                    {
                        ball.ownBody.velocity = new Vector2(ball.ownBody.velocity.x, -ball.ownBody.velocity.y);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Repeats the enter check on every physics step of overlap. This catches a ball that entered
    /// while moving away and later turned toward the wall.
    /// </summary>
    void OnTriggerStay2D(Collider2D _col)
    {
        if (_col.gameObject.tag == "Ball")
        {
            Ball ball = _col.gameObject.GetComponent<Ball>();
            if (horizontal)
            {
                if (plus)
                {
                    if (ball.ownBody.velocity.x > 0)
                    {
                        ball.ownBody.velocity = new Vector2(-ball.ownBody.velocity.x, ball.ownBody.velocity.y);
                    }
                }
                else
                {
                    if (ball.ownBody.velocity.x < 0)
                    {
                        ball.ownBody.velocity = new Vector2(-ball.ownBody.velocity.x, ball.ownBody.velocity.y);
                    }
                }
            }
            else
            {
                if (plus)
                {
                    if (ball.ownBody.velocity.y > 0)
                    {
                        ball.ownBody.velocity = new Vector2(ball.ownBody.velocity.x, -ball.ownBody.velocity.y);
                    }
                }
                else
                {
                    if (ball.ownBody.velocity.y < 0)
                    {
                        ball.ownBody.velocity = new Vector2(ball.ownBody.velocity.x, -ball.ownBody.velocity.y);
                    }
                }
            }
        }
    }
}
