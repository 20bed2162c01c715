using UnityEngine;

/// <summary>
/// A star burst: after delayTime it drifts by delayMove per second, and it is gone lifeTime later.
/// </summary>
public class StarEffect : MonoBehaviour
{
    public float delayTime;
    public Vector3 delayMove;
    public float lifeTime = 1f;

    float timer;

    void Update()
    {
        timer += Time.deltaTime;
        if (timer > delayTime)
            transform.localPosition += delayMove * Time.deltaTime;
        if (timer > delayTime + lifeTime)
            Destroy(gameObject);
    }
}
