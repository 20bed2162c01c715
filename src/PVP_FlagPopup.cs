using UnityEngine;

/// <summary>
/// TempStageSelector.FlagSelectPopup's popup: picks the flag shown to the opponent (Net_ST.m_FLAG).
/// </summary>
public class PVP_FlagPopup : MonoBehaviour
{
	public void SelectFlag(string flag)
	{
		Net_ST.I.m_FLAG = flag;
		Destroy(gameObject);
	}
}
