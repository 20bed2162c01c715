using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Works like ImageRotationEffect, but with a separate delay for each frame taken from
/// m_CustomDelayList.
/// </summary>
public class CustomRotationEffect : ImageRotationEffect
{
	[SerializeField] private List<float> m_CustomDelayList = null;
	int m_DelayListIndex = 0;
	// Use this for initialization
	void OnEnable()
	{
		// Restarts on every enable. OnDisable calls Finish, so Init runs again each time.
		EffectStart();
	}

	void OnDisable()
	{
		if (Loop)
		{
			StopCoroutine(Effect_Coroutine_Loop());
		}
		StopCoroutine(Effect_Coroutine_Once());
		Finish();
	}

	/// <summary>
	/// Hides the base EffectStart, so that the loop and once paths take this class's per-frame
	/// delays.
	/// </summary>
	public void EffectStart()
	{
		if (!Inited)
		{
			Init();
		}
		if (Loop)
		{
			if (NoDelay)
			{
				StartCoroutine(base.Effect_Coroutine_Loop_NoDelay());
			}
			else
			{
				StartCoroutine(Effect_Coroutine_Loop());
			}
		}
		else
		{
			StartCoroutine(Effect_Coroutine_Once());
		}
	}

	protected IEnumerator Effect_Coroutine_Once() //터치 이펙트는 루프가 아니니까.
	{
		while (!IsLastImage())//스프라이트가 마지막보하 작을때
		{
			m_effectImage.spriteName = spriteName + currentSpriteNum;
			// Indexed by frame number minus 1, so the list needs at least spriteCount entries.
			yield return new WaitForUnscaledSeconds(m_CustomDelayList[currentSpriteNum-1]);
			currentSpriteNum++;
		}

		if (IsLastImage())
		{
			Finish();
		}
	}

	protected override IEnumerator Effect_Coroutine_Loop()
	{
		CurrentCycleNumber = 0;
		while (Active) //대전 끝나면 불가능
		{
			if (isPaused)
			{
				yield return null;
				continue;
			}
			else if (waitDelay)
			{
				m_effectImage.enabled = NonDisable;
				yield return new WaitForUnscaledSeconds(m_Cycle_delay);  //한사이클이 끝나서 딜레이줌.
				currentSpriteNum = IsLastImage() ? 1 : currentSpriteNum;    //그리고 이미지 달라지지 바귀기 전에 다른 이미지가 나오는 것 방지
				waitDelay = false;// 그리고 다시 루프 시작.
				m_effectImage.enabled = true;
				CurrentCycleNumber++;
			}
			else
			{
				string number = m_effectImage.spriteName.Substring(spriteName.Length);//끝 숫자

				// Each step takes the next delay; the index wraps to 0 when it goes past the end.
				m_DelayListIndex = m_DelayListIndex > m_CustomDelayList.Count - 1 ? 0 : m_DelayListIndex;
				m_effectImage.spriteName = spriteName + currentSpriteNum.ToString();
				if (currentSpriteNum.ToString() == number)//충돌방지. 이미지 겹치는 것
				{
					currentSpriteNum++;
				}
				yield return new WaitForUnscaledSeconds(m_CustomDelayList[m_DelayListIndex++]);
				if (IsLastImage())
				{
					waitDelay = true;
				}
			}
		}
	}
}
