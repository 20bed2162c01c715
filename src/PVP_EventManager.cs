using System;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Reads the PVP balance and entry data, and talks with the game's server during a duel: it sends
/// the loading success, the still-connected message, the player's counts, the surrender and the
/// result, and handles what the server sends back (Event).
/// One sits in each scene and registers itself with PVP_SystemSupport.
/// </summary>
public class PVP_EventManager : MonoBehaviour, MonoBehaviour_Event
{
	void Awake()
	{
		Singleton<PVP_SystemSupport>.Instance.eventManager = this;
	}

	public void LoadBalanceData()
	{
		PVP_SystemSupport support = Singleton<PVP_SystemSupport>.Instance;
		AI_BalanceData balance = support.BalanceData;
		string text = Resources.Load<TextAsset>("Json/PVP_Balance").text;
		JSONNode data = JSONNode.Parse(text);

		balance.PatternChangeTime = data["PatternChangeTime"].AsInt;
		balance.timeInited = true;
		balance.PatternCount = data["PatternCount"].AsInt;
		balance.patternCountInited = true;
		balance.PatternChainDataCount = data["PatternChainDataCount"].AsInt;
		balance.chainDataCountInited = true;
		support.MatchingTimeOut = data["MatchingTimeOut"].AsFloat;

		balance.PatternList = support.LoadPatternDataList(text);
		balance.listInited = true;
		balance.PatternRange = support.LoadRange("Pattern", text);
		balance.rangeInited = true;
		balance.MapRange = support.LoadRange("Map", text);
		balance.mapInited = true;
	}

	public void LoadEntryData()
	{
		PVP_SystemSupport support = Singleton<PVP_SystemSupport>.Instance;
		string text = Resources.Load<TextAsset>("Json/PVP_Entry").text;
		support.ParsingEntryData("Price", text);
		support.ParsingEntryData("Reward", text);
		support.ParsingEntryData("Entry", text);
		support.SetEntry();
	}

	#region Send
	void Send(string message)
	{
		// An AI duel has no server side.
		if(Singleton<PVP_SystemSupport>.Instance.AI_Matching)
			return;
		Net_ST.I.Call_PVP_MSG(this, message);
	}

	public void RequestMatching()
	{
		Net_ST.I.Call_PVP_IN(this);
	}

	public void PVP_Result(PVP_RESULT result)
	{
		Send("RESULT|" + result);
	}

	public void SendLoadingSuccess()
	{
		Send("LOADING");
	}

	public void SendStillConnected()
	{
		Send("CONNECT");
	}

	public void SendSurrender()
	{
		Send("SURRENDER");
	}

	/// <summary>
	/// The player's blocks left, balls left and whether the player's turn is over.
	/// </summary>
	public void SendCount(int blockCount, int ballCount, bool turnEnd)
	{
		Send("COUNT|" + blockCount + "|" + ballCount + "|" + (turnEnd ? 1 : 0));
	}
	#endregion

	/// <summary>
	/// PVP_IN: an opponent answered the matching. PVP_MSG: the opponent's counts (COUNT) or its
	/// still-connected message (CONNECT). PVP_END: the result, then the score message.
	/// </summary>
	public void Event(MSG_TYPE type, MSG_paser msg)
	{
		PVP_SystemSupport support = Singleton<PVP_SystemSupport>.Instance;
		switch(type)
		{
		case MSG_TYPE.PVP_IN:
			Singleton<PVP_System>.Instance.State = PVP_SYSTEM_STATE.BATTLE_READY;
			break;
		case MSG_TYPE.PVP_MSG:
			support.ResetConnectionTime();
			if(msg.NextToken() == "COUNT")
			{
				PVP_UserInfo enemy = Singleton<PVP_System>.Instance.user2;
				enemy.currentBlockCount = int.Parse(msg.NextToken());
				enemy.UpdateBallCountLabel(int.Parse(msg.NextToken()));
				enemy.turnEnd = msg.NextToken() == "1";
			}
			break;
		case MSG_TYPE.PVP_END:
			support.ShowResult((PVP_RESULT)Enum.Parse(typeof(PVP_RESULT), msg.NextToken()), msg);
			break;
		}
	}

	/// <summary>
	/// In the background the opponent's silence is not judged; the pause is timed instead. Back
	/// from it, a pause of pauseTimeOutLimit or more ends the duel, a shorter one goes on with the
	/// connection check.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		PVP_SystemSupport support = Singleton<PVP_SystemSupport>.Instance;
		if(!Singleton<PVP_System>.Instance.GameStarted || Singleton<PVP_System>.Instance.IsGameOvered)	return;
		if(pause)
		{
			support.StopConncectionCheck();
			support.StartPauseCheck();
			return;
		}
		if(support.PauseTimeOut)
			support.SystemUI.ClientDisconnectPopup(true);
		else
			support.StartCheckConnection();
		support.StopPauseCheck();
		support.currentPauseTime = 0;
	}
}
