/*
 * On every enable, shows only the sprite matching Net_ST.I.m_LANG: spriteJP for "ja", spriteKR for
 * "ko" and spriteOther otherwise. A missing reference logs an error and changes nothing.
 */
using UnityEngine;

public class LocalizationSprite : MonoBehaviour
{
	[SerializeField]
	UISprite spriteKR=null;
	[SerializeField]
	UISprite spriteJP=null;
	[SerializeField]
	UISprite spriteOther=null;
	
	// Use this for initialization
	void OnEnable ()
	{
		if(spriteKR == null || spriteOther == null || spriteJP == null)
		{
			Debug.LogError("인스펙터창에서 스프라이트를 넣어주세요");
			return;
		}

		spriteJP.gameObject.SetActive(Net_ST.I.m_LANG == "ja");
		spriteKR.gameObject.SetActive(Net_ST.I.m_LANG == "ko");
		spriteOther.gameObject.SetActive(Net_ST.I.m_LANG != "ja" && Net_ST.I.m_LANG != "ko");
	}
}
