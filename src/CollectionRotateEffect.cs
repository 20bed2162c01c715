/*
 * Animates a UISprite through numbered atlas frames that share a base name, either once or in a
 * loop. Init strips the last character of the current sprite name to get the base and, when
 * spriteCount is zero, counts the matching numbered frames in the atlas. EffectStart then runs one
 * of three coroutines, chosen by Loop and NoDelay. Pause and Restart only toggle a flag that the
 * two loop coroutines poll. Finish clears Active, which ends the loops, and hides the sprite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CollectionRotateEffect : MonoBehaviour
{
	[SerializeField] protected UISprite m_effectImage = null;
	[SerializeField] protected UIAtlas m_atlas = null;
	[SerializeField] protected int CurrentCycleNumber = 0;
	[SerializeField] protected int spriteCount = 0;
	[SerializeField] protected float m_change_delay = 0.1f;
	[SerializeField] protected float m_Cycle_delay = 1.5f;

	protected string spriteName = string.Empty;
	protected int currentSpriteNum = 1;
	protected float currentTime = 0;

	public bool AutoStart = false;
	public bool NoDelay = false;
	public bool Loop = false;
	public bool NonDisable = false;
	protected bool Active = false;
	protected bool isPaused = false;
	protected bool waitDelay = false;

	private void Start()
	{
		if(AutoStart)
		{
			EffectStart();
		}
	}

	public int SpriteCount	{
		get { return spriteCount; }
	}

	protected bool IsLastImage()
	{
		// Frames are numbered from 1, so the counter passing spriteCount means every frame has
		// been shown.
		return currentSpriteNum > spriteCount;
	}

	protected bool IsFirstImage()
	{
		return currentSpriteNum == 0;
	}

	private void SetSpriteCount(string name)
	{
		var spriteList = m_atlas.spriteList;
		var insertList = new List<UISpriteData>();

		foreach(var sprite in spriteList)
		{
			if(sprite.name.Contains(name))
			{
				spriteCount++;
				insertList.Add(sprite);
			}
		}

		// Example: for the base Effect, the sprites Effect1, Effect2, Effect3 and Effect_bg all
		// match, giving 4. Effect_bg does not end in a digit, so the count drops to 3.
		ExeptHasNoNumberSprite(insertList);
	}

	private void ExeptHasNoNumberSprite(List<UISpriteData> spriteList)
	{
		int length = 0;
		char lastChar = ' ';
		foreach (UISpriteData item in spriteList)
		{
			char[] chars = item.name.ToCharArray();
			length = chars.Length;
			lastChar = chars[length - 1];
			if (lastChar < '0' || lastChar > '9')
				spriteCount--;
		}
	}

	public bool Inited {
		get {
			return Active;
		}
	}
	public void Finish()
	{
		if(!Inited)
		{
			currentSpriteNum = 1;
			return;
		}

		if(Loop)
		{
			StopCoroutine(Effect_Coroutine_Loop());
		}
		Active = false;
		// Here the sprite is hidden, since Active is already false at this point.
		m_effectImage.enabled = Active;
		currentSpriteNum = 1;
	}

	public void Pause()
	{
		if(!Inited)
		{
			return;
		}

		isPaused = true;
	}

	public void Restart()
	{
		if(!Inited)
		{
			return;
		}

		isPaused = false;
	}

	public void EffectStart()
	{
		if(!Inited)
		{
			Init();
		}
		if(Loop)
		{
			if(NoDelay)
			{
				StartCoroutine(Effect_Coroutine_Loop_NoDelay());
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

	protected void Init()
	{
		int size = m_effectImage.spriteName.Length;
		// E.g. a sprite named Effect1 gives the base Effect; only one trailing character is
		// removed.
		spriteName = m_effectImage.spriteName.Substring(0,size - 1);
		currentSpriteNum = 1;
		if(spriteCount == 0)
		{
			SetSpriteCount(spriteName);
		}
		Active = true;
		m_effectImage.enabled = true;
		waitDelay = false;
	}

	protected IEnumerator Effect_Coroutine_Once() //터치 이펙트는 루프가 아니니까.
	{
		while(!IsLastImage())//스프라이트가 마지막보하 작을때
		{
			// Each frame is held for m_change_delay, so three frames at 0.1 take about 0.3 seconds
			// before Finish.
			m_effectImage.spriteName = spriteName + currentSpriteNum.ToString();
			yield return new WaitForUnscaledSeconds(m_change_delay);
			currentSpriteNum++;
		}

		if(IsLastImage())
		{
			Finish();
		}
	}

	protected virtual IEnumerator Effect_Coroutine_Loop_NoDelay()//딜레이 없는 루프. 
	{
		while(Active && Loop)
		{
			if(isPaused)
			{
				yield return null;
				continue;
			}
			
			// The frame number shown last, after the base name.
			string number = m_effectImage.spriteName.Substring(spriteName.Length);

			m_effectImage.spriteName = spriteName + currentSpriteNum.ToString();
			if(currentSpriteNum.ToString() == number)//충돌방지. 넘어저서 겹치는 것
			{
				currentSpriteNum++;
			}
			yield return new WaitForUnscaledSeconds(m_change_delay);

			if(IsLastImage())
			{
				currentSpriteNum = IsLastImage() ? 1 : currentSpriteNum;
			}
		}
	}

	protected virtual IEnumerator Effect_Coroutine_Loop()
	{
		CurrentCycleNumber = 0;
		while(Active) //대전 끝나면 불가능
		{
			if(isPaused)
			{
				yield return null;
				continue;
			}
			else if(waitDelay)
			{
				// Hides the image for the cycle pause unless NonDisable keeps it shown, then
				// restarts at frame 1 and counts the cycle.
				m_effectImage.enabled = NonDisable;
				yield return new WaitForUnscaledSeconds(m_Cycle_delay);	//한사이클이 끝나서 딜레이줌.
				currentSpriteNum =  IsLastImage() ? 1 : currentSpriteNum;	//그리고 이미지 달라지지 바귀기 전에 다른 이미지가 나오는 것 방지
				waitDelay = false;// 그리고 다시 루프 시작.
				m_effectImage.enabled = true;
				CurrentCycleNumber++;
			}
			else
			{
				string number = m_effectImage.spriteName.Substring(spriteName.Length);//끝 숫자

				m_effectImage.spriteName = spriteName + currentSpriteNum.ToString();
				// The counter advances only on a step whose sprite already showed that number. A
				// frame not already on screen is therefore set on two consecutive steps before the
				// next one.
				if(currentSpriteNum.ToString() == number)//충돌방지. 이미지 겹치는 것
				{
					currentSpriteNum++;
				}

				yield return new WaitForUnscaledSeconds(m_change_delay);
				if(IsLastImage())
				{
					waitDelay = true;
				}
			}
		}
	}
}
