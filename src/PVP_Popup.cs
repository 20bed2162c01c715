using UnityEngine;

/// <summary>
/// The main menu's PVP popup (TempStageSelector.Make_PVP_Popup): the league from the player's
/// points, the bet and the reward from the entry data, and the entry conditions that SetEntry set.
/// Its buttons start the matching, open the flag popup and close it.
/// </summary>
public class PVP_Popup : MonoBehaviour
{
	public UILabel leagueLabel;
	public UILabel betLabel;
	public UILabel rewardLabel;
	public UILabel entryLabel;
	public UILabel flagLabel;

	void Start()
	{
		PVP_SystemSupport support = Singleton<PVP_SystemSupport>.Instance;
		support.SystemUI.SetLeague();
		leagueLabel.text = string.Format("League {0}  ({1} points)", support.currentLeagueID, Net_ST.I.PVP_INFO.m_ME_score);
		betLabel.text = string.Format("Bet {0}", support.BettingMoney);
		rewardLabel.text = string.Format("Reward {0}", support.victoryReward);
		entryLabel.text = string.Format("Entry: stage {0} / {1} cleared, purchase {2} / {3}",
			support.StageClearBase_1, support.StageClearBase_2, support.PurchaseBase_1, support.PurchaseBase_2);
	}

	void Update()
	{
		flagLabel.text = Net_ST.I.m_FLAG;
	}

	public void MatchingStart()
	{
		Singleton<PVP_SystemSupport>.Instance.SystemUI.PVP_MatchingStart();
	}

	public void FlagSelect()
	{
		FindObjectOfType<SceneMain>().pvpSelector.FlagSelectPopup();
	}

	public void Close()
	{
		Destroy(gameObject);
	}
}
