// Stands in for the maker's NGUI helper component: follows a target's world x and/or y, one step
// a frame, until it reaches it.
using UnityEngine;

public class NGUI_MYSET : MonoBehaviour
{
    /// <summary>Part of the remaining distance covered each frame.</summary>
    const float Step = 0.2f;
    GameObject xTarget;
    GameObject yTarget;

    public void UTIL_X추적(GameObject target) { xTarget = target; }
    public void UTIL_Y추적(GameObject target) { yTarget = target; }

    void Update()
    {
        Vector3 p = transform.position;
        if (xTarget != null) p.x = Follow(p.x, xTarget.transform.position.x, ref xTarget);
        if (yTarget != null) p.y = Follow(p.y, yTarget.transform.position.y, ref yTarget);
        transform.position = p;
    }

    float Follow(float v, float to, ref GameObject target)
    {
        float d = to - v;
        if (d * d < 1e-6f)
        {
            target = null;
            return to;
        }
        return v + d * Step;
    }
}
