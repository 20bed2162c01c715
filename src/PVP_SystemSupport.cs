/*
 * Holds match-wide PvP state that PVP_System and the result flow read: manager references,
 * matching data, wager, reward, balance tables and AI settings. Its connection coroutines are a
 * periodic still-connected sender, an opponent silence timer and a pause timer. Each is skipped
 * for AI matches and kept to one instance by its stored handle. AI results are settled locally:
 * gems are paid and saved, the popup opens and the network state is switched off. Online results
 * go through the event manager, and the final outcome comes back in ShowResult. It also parses
 * balance and entry JSON into dictionaries and runs a callback once the main scene is ready.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using SimpleJSON;

public class PVP_SystemSupport : Singleton<PVP_SystemSupport> {
	//게임 매니저들(테이블 참조 이슈발생)
	public GameObject GameManager;
	public GameObject UserDataManager;
	public GameObject PVP_Timer;

	public PVP_SystemUI SystemUI;

	//매칭 데이터
	public MatchingData matchingData;

	/// <summary>
	/// Seconds without ResetConnectionTime before the opponent is treated as disconnected.
	/// </summary>
	public float connectionFailedTime = 10f;
	/// <summary>
	/// Seconds of pause after which PauseTimeOut becomes true.
	/// </summary>
	public float pauseTimeOutLimit = 10f;

	public bool disconnectSelf = false;
	
	public float currentConnectionTime = 0;
	public float currentPauseTime = 0;

	//UI에 출력할 정보들
	public TableData_Map CurreDataMap;
	public int AllBlockCount;

	public PVP_EventManager eventManager;

	//매칭 타임아웃시간
	public float MatchingTimeOut = 0;
	//전투 제한시간
	public float PVP_TimeOut = 0;

	//씬 불러온 이후 로딩이 완료되었는지
	public bool LoadingSuccess = false;

	public int BettingMoney = 0;
	public int victoryReward = 0;
	
	public int lastEloPoint = 0;
	//리그 아이디
	public int currentLeagueID = 0;

	public AI_PatterChain PatternChain;
	//AI매칭 변수
	public bool AI_Matching = false;

	private const float _connectionSendTime = 4f;
	private Coroutine _connectionCheckCoroutine = null;
	private Coroutine _sendConnectionInfo = null;
	private Coroutine _pauseCheckCoroutine = null;

	/// <summary>
	/// Defaults used until SetEntry replaces them with the two lowest matching entry values.
	/// </summary>
	public int PurchaseBase_1 = 500;
	public int PurchaseBase_2 = 1000;
	public int StageClearBase_1 = 15;
	public int StageClearBase_2 = 50;

	public float PrepareTime = 5f;
	public EntryBalanceData EntryBalance = new EntryBalanceData();
	public AI_BalanceData BalanceData = new AI_BalanceData();

	/// <summary>
	/// Stays true after the pause timer finishes until StartPauseCheck restarts the count.
	/// </summary>
	public bool PauseTimeOut => pauseTimeOutLimit <= currentPauseTime;
	
	public void PrepareToStart() {
		StartCoroutine(PrepareTimeCoroutine());
	}

	public void ResetConnectionTime() {
		currentConnectionTime = 0f;
	}

	/// <summary>
	/// The handle stops calls from stacking timers. It is cleared only by StopConncectionCheck, so
	/// after a timer has run out, a new check needs that call first.
	/// </summary>
	public void StartCheckConnection() {
		if (AI_Matching) return;
		if(_connectionCheckCoroutine == null) {
			_connectionCheckCoroutine = StartCoroutine(ConnectionStateCheck());
		}
	}

	public void StopConncectionCheck() {
		if (AI_Matching) return;
		if(_connectionCheckCoroutine != null) {
			StopCoroutine(_connectionCheckCoroutine);
			_connectionCheckCoroutine = null;
		}
	}

	public void StartPauseCheck() {
		if (AI_Matching) return;
		if(_pauseCheckCoroutine == null) {
			_pauseCheckCoroutine = StartCoroutine(PauseStatecheck());
		}
	}

	public void StopPauseCheck() {
		if (AI_Matching) return;
		if(_pauseCheckCoroutine != null) {
			StopCoroutine(_pauseCheckCoroutine);
			_pauseCheckCoroutine = null;
		}
	}

	/// <summary>
	/// Sends a still-connected message every 4 unscaled seconds until stopped; the first one goes
	/// out after the first wait.
	/// </summary>
	IEnumerator SendConnectionInfo() {
		while(true) {
			yield return new WaitForUnscaledSeconds(_connectionSendTime);
			Singleton<PVP_SystemSupport>.Instance.eventManager.SendStillConnected();
		}
	}

	public void StopConnectionInfoSend() {
		if (Singleton<PVP_SystemSupport>.Instance.AI_Matching) return;
		if(_sendConnectionInfo != null) {
			StopCoroutine(_sendConnectionInfo);
			_sendConnectionInfo = null;
		}
	}

	public void SendConnectionInfoStart() {
		if (AI_Matching) return;
		if(_sendConnectionInfo == null) {
			_sendConnectionInfo = StartCoroutine(SendConnectionInfo());
		}
	}

	/// <summary>
	/// Uses scaled Time.deltaTime, so a reduced time scale stretches the window. Reaching
	/// connectionFailedTime opens the opponent disconnect popup once, and the coroutine ends.
	/// </summary>
	private IEnumerator ConnectionStateCheck() {
		currentConnectionTime = 0f;
		while(currentConnectionTime < connectionFailedTime) {
			currentConnectionTime += Time.deltaTime;
			yield return null;
		}
		SystemUI.OpponentDisconnectPopup();
	}

	private IEnumerator PauseStatecheck() {
		currentPauseTime = 0;
		while(currentPauseTime < pauseTimeOutLimit) {
			currentPauseTime += Time.unscaledDeltaTime;
			yield return null;
		}
	}

	/// <summary>
	/// Because of &lt;=, LoadingSuccess is set only on the first frame after more than PrepareTime
	/// seconds.
	/// </summary>
	private IEnumerator PrepareTimeCoroutine() {
		float currentTime = 0;
		while(currentTime <= PrepareTime) {
			currentTime += Time.unscaledDeltaTime;
			yield return null;
		}
		LoadingSuccess = true;
	}

	/// <summary>
	/// Sorts stage-clear and cash entry values by key substring and keeps the two smallest of each,
	/// so each group needs at least two entries or the indexing throws. A key with both substrings
	/// lands in both lists. For example, StageClear values 50, 15 and 30 give bases 15 and 30.
	/// </summary>
	public void SetEntry() {
		List<int> _stageClearList = new List<int>();
		List<int> _CashPurchaseList = new List<int>();

		foreach(KeyValuePair<string, int> kv in EntryBalance.EntryDictionary) {
			if(kv.Key.Contains("StageClear")) {
				_stageClearList.Add(kv.Value);
			}
			if(kv.Key.Contains("Cash")) {
				_CashPurchaseList.Add(kv.Value);
			}
		}

		_stageClearList.Sort();
		StageClearBase_1 = _stageClearList[0];
		StageClearBase_2 = _stageClearList[1];

		_CashPurchaseList.Sort();
		PurchaseBase_1 = _CashPurchaseList[0];
		PurchaseBase_2 = _CashPurchaseList[1];
	}

	/// <summary>
	/// Asks the event manager for each table only if it is not loaded yet.
	/// </summary>
	public void DataInit() {
		if(!BalanceData.Inited())
			LoadBalanceData();

		if(!EntryBalance.Inited())
			LoadEntryData();
	}

	/// <summary>
	/// Takes the range at position currentLeagueID - 1 in the dictionary's enumeration, so league 1
	/// uses the first entry; an ID of 0 or past the count throws.
	/// </summary>
	public void CreatePatternChain() {
		KeyValuePair<int, int> useRange = new KeyValuePair<int, int>();
		
		List<KeyValuePair<string, KeyValuePair<int, int>>> li = BalanceData.PatternRange.ToList();
		useRange = li[currentLeagueID-1].Value; //가지는 리그 아이디의 범위.

		this.PatternChain = new AI_PatterChain(BalanceData.PatternChainDataCount, BalanceData.PatternList, useRange.Key, useRange.Value, currentLeagueID);
	}

	//기본 밸런스 데이터 불러오기
	public void LoadBalanceData() {
		this.eventManager.LoadBalanceData();
	}

	public void LoadEntryData() {
		this.eventManager.LoadEntryData();
	}

	/// <summary>
	/// Waits for the main scene, then restarts matching only if the player still has at least
	/// BettingMoney gems.
	/// </summary>
	public void PVP_MatchReFinding() {
		StartCoroutine(MatchReFinding());
	}

	IEnumerator MatchReFinding() {
		while(SceneManager.GetActiveScene().name != "MainScene") {
			yield return null;
		}

		if(Net_ST.I.INVEN_GEM >= BettingMoney) {
			SystemUI.PVP_MatchingStart();
		}
	}

	/// <summary>
	/// The BATTLE check means only the first result of a battle is applied. AI wins are paid and
	/// saved here, and online wins are sent through the event manager.
	/// </summary>
	public void PVP_Win() {
		if(Net_ST.I.PVP_INFO.STATE != NetBattle.PVP_STATE.BATTLE) {
			return;
		}
		if(AI_Matching) {
			SetResultData(PVP_RESULT.win);
			SystemUI.OpenResultPopup(PVP_RESULT.win);
			Net_ST.I.PVP_INFO.STATE = NetBattle.PVP_STATE.OFF;
		} else {
			eventManager.PVP_Result(PVP_RESULT.win);
		}
	}

	/// <summary>
	/// An AI loss opens the popup and ends the battle state without calling SetResultData.
	/// </summary>
	public void PVP_Lose() {
		if(Net_ST.I.PVP_INFO.STATE != NetBattle.PVP_STATE.BATTLE) {
			return;
		}
		if(AI_Matching) {
			SystemUI.OpenResultPopup(PVP_RESULT.lost);
			Net_ST.I.PVP_INFO.STATE = NetBattle.PVP_STATE.OFF;
		} else {
			eventManager.PVP_Result(PVP_RESULT.lost);
		}
	}

	public void PVP_Draw() {
		if(Net_ST.I.PVP_INFO.STATE != NetBattle.PVP_STATE.BATTLE) {
			return;
		}
		if(AI_Matching) {
			SetResultData(PVP_RESULT.draw);
			SystemUI.OpenResultPopup(PVP_RESULT.draw);
			Net_ST.I.PVP_INFO.STATE = NetBattle.PVP_STATE.OFF;
		} else {
			eventManager.PVP_Result(PVP_RESULT.draw);
		}
	}

	/// <summary>
	/// Resets the local game if it is still running, pays out, and then opens the popup. Online
	/// matches pass the first comma-separated field of the next score token; AI matches pass null.
	/// </summary>
	public void ShowResult(PVP_RESULT result, MSG_paser scoremessage) {
		if(!Singleton<PVP_System>.Instance.IsGameOvered) {
			Singleton<PVP_System>.Instance.ResetPvpGame();
		}
		SetResultData(result);
		string[] scoreToken = AI_Matching ? null : scoremessage.NextToken().Split(',');

		SystemUI.OpenResultPopup(result, scoreToken?[0]);
	}

	public void SendLoadingSuccess() {

		Debug.Log("Send Loading Success");
		this.eventManager.SendLoadingSuccess();
	}

	/// <summary>
	/// A win adds victoryReward gems, a draw returns BettingMoney, and a loss adds nothing. AI
	/// matches save only the gem total, while online matches also save the three PvP counters.
	/// </summary>
	private void SetResultData(PVP_RESULT result) {
		switch(result) {
			case PVP_RESULT.win:
				Net_ST.I.INVEN_GEM += victoryReward;
				++Singleton<PlayerManager>.Instance.PVP_Win;
				break;
			case PVP_RESULT.draw:
				Net_ST.I.INVEN_GEM += BettingMoney;
				++Singleton<PlayerManager>.Instance.PVP_Draw;
				break;
			case PVP_RESULT.lost:
				++Singleton<PlayerManager>.Instance.PVP_Lost;
				break;
		}

		Dictionary<string, string> kv = new Dictionary<string, string>();
		kv.Add("gem", Net_ST.I.INVEN_GEM.ToString());

		if (!AI_Matching) {
			kv.Add("pvp_win", Singleton<PlayerManager>.Instance.PVP_Win.ToString());
			kv.Add("pvp_draw", Singleton<PlayerManager>.Instance.PVP_Draw.ToString());
			kv.Add("pvp_lost", Singleton<PlayerManager>.Instance.PVP_Lost.ToString());
		}

		StartCoroutine(Net_ST.I.OFF_Save(kv));
	}

	public void PayBackMoney() {
		Net_ST.I.INVEN_GEM += BettingMoney;
		Dictionary<string, string> kv = new Dictionary<string, string>();
		kv.Add("gem", Net_ST.I.INVEN_GEM.ToString());
		StartCoroutine(Net_ST.I.OFF_Save(kv));
	}

	/// <summary>
	/// Reads Pattern_0 up to Pattern_(PatternCount-1) as float times, one AI pattern each.
	/// </summary>
	public List<AI_Pattern> LoadPatternDataList(string _data) {
		JSONNode data = JSONNode.Parse(_data);
		List<AI_Pattern> patternDataList = new List<AI_Pattern>();

		for(int i = 0; i < BalanceData.PatternCount; i++) {
			patternDataList.Add(new AI_Pattern(4, data["Pattern_" + i].AsFloat)); //생성자 ( block코드(고정값임), 생성기본 시간 ) 
		}
		return patternDataList;
	}

	/// <summary>
	/// Maps each element of the type + "_Range" array to a min/max pair. Any exception, a duplicate
	/// name included, is logged and the entries parsed before it are returned.
	/// </summary>
	public Dictionary<string, KeyValuePair<int, int>> LoadRange(string type, string _data) {
		JSONNode data = JSONNode.Parse(_data);

		Dictionary<string, KeyValuePair<int, int>> rangeDic = new Dictionary<string, KeyValuePair<int, int>>();
		string rangeName = string.Empty;
		string arrayName = type + "_Range";

		int min = 0;
		int max = 0;
		int maxCount = data[arrayName].Count;
		try {
			for(int i = 0; i < maxCount; i++) {
				rangeName = data[arrayName][i]["Range_Name"].ToString();
				min = data[arrayName][i]["min"].AsInt;
				max = data[arrayName][i]["max"].AsInt;
				rangeDic.Add(rangeName, new KeyValuePair<int, int>(min, max));
			}
		} catch(System.Exception e) {
			Debug.LogError(arrayName + "파싱 에러 " + e.ToString());
		}
		return rangeDic;
	}

	public void ParsingEntryData(string type, string _data) {
		string arrayName = string.Empty;
		string nameParam = string.Empty;
		string valueParam = string.Empty;

		switch(type) {
			case "Price":
				arrayName = "PriceType";
				nameParam = "PriceName";
				valueParam = "Price";
				EntryBalance.PriceDictionary = GetEntryData(JSON.Parse(_data), arrayName, nameParam, valueParam);
				break;

			case "Reward":
				arrayName = "RewardType";
				nameParam = "RewardName";
				valueParam = "value";
				EntryBalance.RewardDictionary = GetEntryData(JSON.Parse(_data), arrayName, nameParam, valueParam);
				break;

			case "Entry":
				arrayName = "EntryType";
				nameParam = "Type";
				valueParam = "value";

				EntryBalance.EntryDictionary = GetEntryData(JSON.Parse(_data), arrayName, nameParam, valueParam);
				break;

		}
	}

	/// <summary>
	/// Handles errors like LoadRange: an exception stops parsing and whatever was read is returned.
	/// </summary>
	private Dictionary<string, int> GetEntryData(JSONNode data, string dataArrayName, string nameParam, string valueParam) {
		int maxCount = data[dataArrayName].Count;
		string name = string.Empty;
		int value = 0;
		Dictionary<string, int> _dic = new Dictionary<string, int>();
		try {
			for(int i = 0; i < maxCount; i++) {
				name = (string)data[dataArrayName][i][nameParam];
				value = data[dataArrayName][i][valueParam].AsInt;
				_dic.Add(name, value);
			}
		} catch(System.Exception e) {
			Debug.LogError(dataArrayName + "파싱 에러 " + e.ToString());
		}
		return _dic;
	}

	public void GotoMainAndOpenPvpPopup() {
		SceneManager.LoadScene("MainScene");
		StartCoroutine(WaitLoadSceneAndCallBack("MainScene", () => {
			GameObject.FindObjectOfType<SceneMain>().Open_PVP_Popup();
		}));
	}

	public void GotoMainAndCallback(System.Action _callback = null) {
		SceneManager.LoadScene("MainScene");
		StartCoroutine(WaitLoadSceneAndCallBack("MainScene", _callback));
	}

	/// <summary>
	/// Waits for the scene to be active and then for its SceneMain to reach READY_TOUCH, so the
	/// callback runs only on a main scene that accepts touch.
	/// </summary>
	IEnumerator WaitLoadSceneAndCallBack(string sceneName, System.Action _callback = null) {
		while(SceneManager.GetActiveScene().name != sceneName) {
			yield return null;
		}
		while(GameObject.FindObjectOfType<SceneMain>().m_UI_SATATE != SceneMain.UI_STATE.READY_TOUCH) {
			yield return null;
		}

		if(_callback != null) {
			_callback();
		}
	}

	/// <summary>
	/// Sends a loss result through the event manager, without a local reset or an AI check, unlike
	/// PVP_System.Surrender.
	/// </summary>
	public void Surrender() {
		eventManager.PVP_Result(PVP_RESULT.lost);
	}
}
