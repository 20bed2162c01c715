using UnityEngine;

/// <summary>
/// Waits the given seconds of unscaled time, so it keeps counting while Time.timeScale is 0. It is
/// first asked in the frame that yields it (that frame's time does not count), then once a frame.
/// </summary>
public class WaitForUnscaledSeconds : CustomYieldInstruction
{
    float waitTime;
    bool started;

    public WaitForUnscaledSeconds(float _time)
    {
        waitTime = _time;
    }

    public override bool keepWaiting
    {
        get
        {
            if (started)
                waitTime -= Time.unscaledDeltaTime;
            started = true;
            // The small margin keeps a wait of whole frames from missing its frame by rounding.
            return waitTime > 1e-5f;
        }
    }
}
