using UnityEngine;

/// <summary>
/// Calls DownTrigger on any ball that collides with it. Objects tagged "Ball" must carry a Ball
/// component.
/// </summary>
public class CatchGrass : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
    }
    
    void OnCollisionEnter2D(Collision2D col)
    {
        if(col.gameObject.tag == "Ball")
        {
            Ball ball = col.gameObject.GetComponent<Ball>();
            ball.DownTrigger();
        }
    }
}
