/*
 * Counts a duel down from GlobalDefines.TimeLimitBase and shows the time left as m:ss. Init resets
 * the time and shows the label; TimerStart stops any earlier countdown, then runs one that
 * subtracts frame time until zero.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The duel's clock: counts down from GlobalDefines.TimeLimitBase and shows m:ss (its label is
/// hidden until a duel).
/// </summary>
public class PVP_Timer : MonoBehaviour
{
	public UILabel timeLabel;
	public bool inited = false;
	public float remainTime = 0f;

	private Coroutine _timerCoroutine = null;

	public bool TimeOvered => remainTime <= 0f;

	void Awake()
	{
		Singleton<PVP_SystemSupport>.Instance.PVP_Timer = gameObject;
	}

	public void Init()
	{
		remainTime = GlobalDefines.TimeLimitBase;
		inited = true;
		timeLabel.gameObject.SetActive(true);
		UpdateLabel();
	}

	public void TimerStart()
	{
		StopTimerCoroutine();
		_timerCoroutine = StartCoroutine(TimerCoroutine());
	}

	public void StopTimerCoroutine()
	{
		if(_timerCoroutine == null)	return;
		StopCoroutine(_timerCoroutine);
		_timerCoroutine = null;
	}

	private IEnumerator TimerCoroutine()
	{
		while(remainTime > 0f)
		{
			yield return null;
			// Clamped at zero, so TimeOvered turns true and the loop ends.
			remainTime = Mathf.Max(0f, remainTime - Time.deltaTime);
			UpdateLabel();
		}
		_timerCoroutine = null;
	}

	private void UpdateLabel()
	{
		// Rounded up: 59.2 seconds gives 60, shown as "1:00", and 0.4 still shows "0:01".
		int seconds = Mathf.CeilToInt(remainTime);
		timeLabel.text = string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
	}
}
