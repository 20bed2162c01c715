/*
 * When enabled, shows GuidObject for g_SkillGuidTime seconds on a nonzero turn that is a multiple
 * of g_SkillGuidTurn, unless this skill's own saved flag is true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillGuid : MonoBehaviour
{
	[SerializeField]
	private GameObject GuidObject = null;
	public bool ShowGuidFirst = false;
	private bool currentTurnGuidShow = false;
	public enum SkillType
	{
		NONE = 0,
		DOUBLE = 1,
		HP_HALF = 2,
	}
	public SkillType Type = SkillType.NONE;
	// Use this for initialization
	void Start()
	{
		currentTurnGuidShow = ShowGuidFirst;
	}

	void OnEnable()
	{
		GuidObject.SetActive(false);
		bool DoubleSave = false;
		bool HalfSave  = false;
		DoubleSave = System.Boolean.Parse(Net_ST.I.LOADTEXT(GlobalDefines.g_ItemDoubleSaveTarget, "false"));
		HalfSave = System.Boolean.Parse(Net_ST.I.LOADTEXT(GlobalDefines.g_ItemHalfSaveTarget, "false"));
		if((Type == SkillType.DOUBLE && DoubleSave) || (Type==SkillType.HP_HALF && HalfSave))
		{
			return;
		}
		if(Singleton<BlockManager>.Instance.Turn != 0
			&& Singleton<BlockManager>.Instance.Turn % GlobalDefines.g_SkillGuidTurn == 0)
		{
			// For a DOUBLE or HP_HALF guide, unequal flags here mean only the other skill is
			// saved, so the guide always shows. With neither saved, showings alternate through
			// currentTurnGuidShow.
			if(DoubleSave != HalfSave)
			{
				StartCoroutine(ShowGuid());
			}
			else
			{
				if(currentTurnGuidShow)
				{
					StartCoroutine(ShowGuid());
				}
				currentTurnGuidShow = !currentTurnGuidShow;
			}

		}
	}
	private IEnumerator ShowGuid()
	{
		GuidObject.SetActive(true);
		yield return new WaitForUnscaledSeconds(GlobalDefines.g_SkillGuidTime);
		GuidObject.SetActive(false);
	}
}
