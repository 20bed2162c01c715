using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The PVP screens of a scene: matching, the duel's loading, its result, the disconnect popups
/// and the back key that asks to surrender. One sits in each scene and registers itself with
/// PVP_SystemSupport; the buttons of its popups reach its public methods.
/// </summary>
public class PVP_SystemUI : MonoBehaviour
{
	public Transform PopupParent;

	private Coroutine _matchingCoroutine = null;
	private Coroutine _backKeyCoroutine = null;
	private GameObject _surrenderPopup = null;
	private GameObject _disconnectPopup = null;

	void Awake()
	{
		Singleton<PVP_SystemSupport>.Instance.SystemUI = this;
	}

	/// <summary>
	/// The league is the MapRange entry that holds the player's PVP points; its bet and reward come
	/// from the entry data.
	/// </summary>
	public void SetLeague()
	{
		PVP_SystemSupport support = Singleton<PVP_SystemSupport>.Instance;
		int points = int.Parse(Net_ST.I.PVP_INFO.m_ME_score);
		int id = 1;
		int index = 1;
		foreach(KeyValuePair<string, KeyValuePair<int, int>> kv in support.BalanceData.MapRange)
		{
			if(kv.Value.Key <= points && points <= kv.Value.Value)
				id = index;
			++index;
		}
		support.currentLeagueID = id;
		support.BettingMoney = support.EntryBalance.PriceDictionary["League" + id];
		support.victoryReward = support.EntryBalance.RewardDictionary["League" + id];
	}

	#region Matching
	/// <summary>
	/// Pays the bet and looks for an opponent; with none answering within MatchingTimeOut the
	/// player is paired with the AI. Too few gems refuses.
	/// </summary>
	public void PVP_MatchingStart()
	{
		if(_matchingCoroutine != null)	return;

		PVP_SystemSupport support = Singleton<PVP_SystemSupport>.Instance;
		SetLeague();
		if(Net_ST.I.INVEN_GEM < support.BettingMoney)
		{
			STM.I.PopupOk(this, PopupParent, STM.I.Trans("PVP"), STM.I.Trans("Not enough gems"), "CloseRefusePopup", string.Empty);
			return;
		}

		Net_ST.I.INVEN_GEM -= support.BettingMoney;
		Dictionary<string, string> kv = new Dictionary<string, string>();
		kv.Add("gem", Net_ST.I.INVEN_GEM.ToString());
		StartCoroutine(Net_ST.I.OFF_Save(kv));

		_matchingCoroutine = StartCoroutine(Matching());
	}

	/// <summary>The refusal's OK: the popup closes itself, the PVP popup stays.</summary>
	public void CloseRefusePopup()
	{
	}

	private IEnumerator Matching()
	{
		PVP_SystemSupport support = Singleton<PVP_SystemSupport>.Instance;
		PVP_System system = Singleton<PVP_System>.Instance;
		GameObject loading = STM.I.PopupLoading(PopupParent);

		support.AI_Matching = false;
		system.State = PVP_SYSTEM_STATE.MATCHING;
		Net_ST.I.PVP_INFO.STATE = NetBattle.PVP_STATE.MATCHING;
		support.eventManager.RequestMatching();

		float time = 0f;
		while(time < support.MatchingTimeOut && system.State == PVP_SYSTEM_STATE.MATCHING)
		{
			yield return null;
			time += Time.unscaledDeltaTime;
		}
		Destroy(loading);

		if(system.State == PVP_SYSTEM_STATE.BATTLE_READY)
		{
			system.InitUserData(false);
			system.State = PVP_SYSTEM_STATE.BATTLE;
		}
		else
		{
			support.AI_Matching = true;
			system.InitUserData(true);
		}
		Net_ST.I.PVP_INFO.STATE = NetBattle.PVP_STATE.BATTLE;
		_matchingCoroutine = null;
		system.StartBattle();
	}
	#endregion

	/// <summary>
	/// Shows the two sides until the prepare time is over (and tells the server the scene is
	/// loaded), then calls back.
	/// </summary>
	public void OpenLoadingPopup(Action callback)
	{
		StartCoroutine(Loading(callback));
	}

	private IEnumerator Loading(Action callback)
	{
		PVP_SystemSupport support = Singleton<PVP_SystemSupport>.Instance;
		GameObject loading = STM.I.PopupLoading(PopupParent);
		MatchingDataInfo info = support.matchingData.info;
		GameObject versus = new GameObject("Versus");
		versus.transform.parent = loading.transform;
		versus.AddComponent<UILabel>().text = info.myData.nick + " VS " + info.EnemyData.nick;

		support.SendLoadingSuccess();
		support.PrepareToStart();
		while(!support.LoadingSuccess)
		{
			yield return null;
		}
		Destroy(loading);
		callback();
	}

	#region Result
	/// <summary>
	/// The result with the gems and PVP counts; score is the server's new score in an online duel.
	/// OK goes back to the main menu's PVP popup; ReFinding looks for the next match.
	/// </summary>
	public void OpenResultPopup(PVP_RESULT result, string score = null)
	{
		string title = result == PVP_RESULT.win ? "WIN" : result == PVP_RESULT.lost ? "LOSE" : "DRAW";
		PlayerManager player = Singleton<PlayerManager>.Instance;
		string text = string.Format("Gems {0}  Win {1} Draw {2} Lost {3}", Net_ST.I.INVEN_GEM, player.PVP_Win, player.PVP_Draw, player.PVP_Lost);
		if(score != null)
			text += "  Score " + score;
		CloseSurrenderPopup();
		STM.I.PopupOk(this, PopupParent, STM.I.Trans(title), text, "GotoMain", string.Empty).name = "PvpResultPopup";
	}

	public void GotoMain()
	{
		Singleton<PVP_SystemSupport>.Instance.GotoMainAndOpenPvpPopup();
	}

	public void ReFinding()
	{
		PVP_SystemSupport support = Singleton<PVP_SystemSupport>.Instance;
		support.GotoMainAndCallback(support.PVP_MatchReFinding);
	}
	#endregion

	#region Disconnect
	/// <summary>
	/// The opponent went silent: the duel stops and the bet comes back.
	/// </summary>
	public void OpponentDisconnectPopup()
	{
		if(_disconnectPopup != null)	return;
		Singleton<PVP_System>.Instance.ResetPvpGame();
		Net_ST.I.PVP_INFO.STATE = NetBattle.PVP_STATE.OFF;
		Singleton<PVP_SystemSupport>.Instance.PayBackMoney();
		_disconnectPopup = STM.I.PopupOk(this, PopupParent, STM.I.Trans("PVP"), STM.I.Trans("The opponent left the duel. Your bet is returned."), "GotoMain", string.Empty);
	}

	/// <summary>
	/// The player's own connection was lost; stopGame stops the running duel (the bet is lost).
	/// </summary>
	public void ClientDisconnectPopup(bool stopGame)
	{
		if(_disconnectPopup != null)	return;
		if(stopGame && !Singleton<PVP_System>.Instance.IsGameOvered)
		{
			Singleton<PVP_System>.Instance.ResetPvpGame();
			Net_ST.I.PVP_INFO.STATE = NetBattle.PVP_STATE.OFF;
		}
		Singleton<PVP_SystemSupport>.Instance.disconnectSelf = true;
		_disconnectPopup = STM.I.PopupOk(this, PopupParent, STM.I.Trans("PVP"), STM.I.Trans("The connection was lost."), "GotoMain", string.Empty);
	}
	#endregion

	#region BackKey
	public void BackKeyInputStart()
	{
		BackKeyInputStop();
		_backKeyCoroutine = StartCoroutine(BackKeyInput());
	}

	public void BackKeyInputStop()
	{
		CloseSurrenderPopup();
		if(_backKeyCoroutine == null)	return;
		StopCoroutine(_backKeyCoroutine);
		_backKeyCoroutine = null;
	}

	/// <summary>
	/// The back key asks to surrender; pressed again it closes the question.
	/// </summary>
	private IEnumerator BackKeyInput()
	{
		while(true)
		{
			yield return null;
			if(!Input.GetKeyUp(KeyCode.Escape))	continue;
			if(_surrenderPopup != null)
				CloseSurrenderPopup();
			else
				_surrenderPopup = STM.I.PopupOk(this, PopupParent, STM.I.Trans("Surrender"), STM.I.Trans("Give up this duel?"), "SurrenderOk", string.Empty);
		}
	}

	public void SurrenderOk()
	{
		Singleton<PVP_System>.Instance.Surrender();
	}

	private void CloseSurrenderPopup()
	{
		if(_surrenderPopup != null)
			Destroy(_surrenderPopup);
		_surrenderPopup = null;
	}
	#endregion
}
