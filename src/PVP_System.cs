/*
 * Runs one PvP battle from scene load to result. StartBattle clears the per-battle flags and loads
 * the stage scene. SettingPVP then rebinds the scene's managers and sets dataInited, and when the
 * loading popup's callback fires it starts the timer, both players' counters and the connection
 * checks. Update sees dataInited and starts a per-frame watcher that ends the game when both turns
 * have ended or time is over. GameOver stops everything through ResetPvpGame and then settles the
 * outcome by remaining block counts.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PVP_System : Singleton<PVP_System> {
	/// <summary>
	/// Only InitUserData assigns this here: AI matches get AI_BATTLE, and the online path leaves it
	/// unchanged.
	/// </summary>
	public PVP_SYSTEM_STATE State;
	BlockManager.GameMode lastGameMode;
	[SerializeField]
	SupportChecker gameManager;
	[SerializeField]
	PVP_Timer timer;
	[SerializeField]
	PVP_UserDataManager dataManager;
	public PVP_UserInfo user1 = null;
	public PVP_UserInfo user2 = null;

	private Coroutine _gameOverCheckCoroutine = null;
	private Coroutine _selfNetCheckCoroutine = null;

	private MatchingDataInfo userDataInfo;

	private int enemyBlockCount;

	/// <summary>
	/// Latch that lets GameOver run once per battle; ResetPvpGame sets it, and StartBattle and
	/// SettingPVP clear it.
	/// </summary>
	private bool gameOver = false;
	/// <summary>
	/// Set when Update starts the watcher, so at most one watcher runs until StartBattle clears it.
	/// </summary>
	private bool gameOverChecking = false;
	private bool dataInited = false;
	private bool _isPaused = false;
	[SerializeField]
	private bool gameStarted = false;

	public bool GameStarted => gameStarted;
	public bool IsGameOvered => gameOver;
	/// <summary>
	/// DateTime.MinValue means no pause is being timed.
	/// </summary>
	private System.DateTime _pauseTime = System.DateTime.MinValue;

	/// <summary>
	/// Builds matching data for both sides from the network battle info; an AI opponent gets fixed
	/// values and an empty score string.
	/// </summary>
	public void InitUserData(bool isAI=false) {
		MatchingData data = new MatchingData();

		NetBattle pvpData = Net_ST.I.PVP_INFO;
		MatchingUserData myData = new MatchingUserData(STD.I.m_myNick, Net_ST.I.m_FLAG, pvpData.m_ME_score); 

		if(isAI) {
			MatchingUserData enemyData = new MatchingUserData("AI", "auto", string.Empty);
			State = PVP_SYSTEM_STATE.AI_BATTLE;
			data.Init(myData, enemyData);
		} else {
			MatchingUserData enemyData = new MatchingUserData(pvpData.m_ENEMY_nick, Net_ST.I.PVP_INFO.m_ENEMY_moreinfo, pvpData.m_ENEMY_score);
			data.Init(myData, enemyData);
		}
		Singleton<PVP_SystemSupport>.Instance.matchingData = data;
	}
	
	/// <summary>
	/// Polls once per frame, and whichever end condition comes first leads to a single GameOver
	/// call.
	/// </summary>
	private IEnumerator GameOverCheckCoroutine() {
		while(!CheckUserEnd() && !CheckTimeOver()) {
			yield return null;
		}
		GameOver();
	}

	/// <summary>
	/// Flags are cleared before the scene load so Update cannot start the watcher on the previous
	/// battle's data. An AI match builds its pattern chain first, which reads currentLeagueID.
	/// </summary>
	public void StartBattle() {
		if(Singleton<PVP_SystemSupport>.Instance.AI_Matching) {
			TrackingDataReport.Report.LogAdd("PVP 모드 AI 매칭 플레이", 1);
			Singleton<PVP_SystemSupport>.Instance.CreatePatternChain();
		}
		gameOver = false;
		gameOverChecking = false;
		dataInited = false;
		GoToGameScene();
	}

	/// <summary>
	/// The watcher starts only in the BATTLE state, after SettingPVP has set dataInited, and only
	/// while no watcher has run since the flags were last cleared.
	/// </summary>
	private void Update() {
		if(Net_ST.I.PVP_INFO.STATE != NetBattle.PVP_STATE.BATTLE) {
			return;
		}
		if(!gameOverChecking) {
			if(!gameOver) {
				if(dataInited) {
					gameOverChecking = true;
					_gameOverCheckCoroutine = StartCoroutine(GameOverCheckCoroutine());
				}
			}
		}
	}

	/// <summary>
	/// Requires timer.inited, which ResetPvpGame clears, so time over counts only while a timer is
	/// set up.
	/// </summary>
	private bool CheckTimeOver() {
		return (timer.inited && timer.TimeOvered);
	}

	private bool CheckUserEnd() {
		return (user1.turnEnd && user2.turnEnd);
	}
	
	private void StopCoroutines() {
		timer.StopTimerCoroutine();
		
		user1.StopBlockCountCoroutine();
		Singleton<PVP_SystemSupport>.Instance.StopConnectionInfoSend();
		user1.StopBallCountCoroutine();

		user2.StopBlockCountCoroutine();
		user2.StopBallCountCoroutine();

		StopSelfNetworkCheck();
		Singleton<PVP_SystemSupport>.Instance.StopConncectionCheck();
	}

	/// <summary>
	/// ResetPvpGame sets gameOver before PVP_Result runs, so any later call returns at once.
	/// </summary>
	public void GameOver() {
		if(gameOver)	return;

		ResetPvpGame();
		PVP_Result();
		Debug.Log("[PVP] Game Over");
	}

	/// <summary>
	/// Gameover 호출 없이 게임을 끔. 소켓으로 이벤트 발생시키지 않고 로컬에서만 끔.
	/// UI까지 끄지는 않아서 필요할 시 파라매터로 세팅하면 됨
	/// </summary>
	public void ResetPvpGame() {
		_pauseTime = System.DateTime.MinValue;
		Singleton<PVP_SystemSupport>.Instance.SystemUI.BackKeyInputStop();
		timer.inited = false;
		gameStarted = false;
		gameOver = true;
		// m_ME_score must parse as an int, or int.Parse throws.
		Singleton<PVP_SystemSupport>.Instance.lastEloPoint = int.Parse(Net_ST.I.PVP_INFO.m_ME_score);
		Singleton<BlockManager>.Instance.GameOver();
		StopCoroutines();
		if(_gameOverCheckCoroutine != null) {
			StopCoroutine(_gameOverCheckCoroutine);
		}
		Singleton<BallManager>.Instance.ReturnAllBall(true);
		Singleton<PVP_SystemSupport>.Instance.LoadingSuccess = false;
	}

	//무조건 졌다처리
	public void Surrender() {
		Singleton<PVP_SystemSupport>.Instance.PVP_Lose();
		ResetPvpGame();
		if (!Singleton<PVP_SystemSupport>.Instance.AI_Matching) {
			Singleton<PVP_SystemSupport>.Instance.eventManager.SendSurrender();
		}
	}

	/// <summary>
	/// Fewer remaining blocks wins. With 3 blocks left for user1 and 5 for user2 this is a win, 5
	/// and 3 is a loss, and equal counts are a draw.
	/// </summary>
	public void PVP_Result() {
		Singleton<PVP_SystemSupport>.Instance.lastEloPoint = int.Parse(Net_ST.I.PVP_INFO.m_ME_score);
		if (user1.currentBlockCount < user2.currentBlockCount) {
			Singleton<PVP_SystemSupport>.Instance.PVP_Win();
		} else if (user1.currentBlockCount > user2.currentBlockCount) {
			Singleton<PVP_SystemSupport>.Instance.PVP_Lose();
		} else if (user1.currentBlockCount == user2.currentBlockCount) {
			Singleton<PVP_SystemSupport>.Instance.PVP_Draw();
		}
	}

	private void GoToGameScene() {
		Singleton<BlockManager>.Instance.NowMode = BlockManager.GameMode.PVP;

		SceneManager.LoadScene("GameScene_stage");
		
		StartCoroutine(SettingPVP());
	}

	private IEnumerator SettingPVP() {
		while(SceneManager.GetActiveScene().name != "GameScene_stage") {
			yield return null;
		}

		// References are fetched again because the newly loaded scene holds new instances.
		gameManager = Singleton<PVP_SystemSupport>.Instance.GameManager.GetComponent<SupportChecker>();

		dataManager = Singleton<PVP_SystemSupport>.Instance.UserDataManager.GetComponent<PVP_UserDataManager>();

		timer = Singleton<PVP_SystemSupport>.Instance.PVP_Timer.GetComponent<PVP_Timer>();
		
		gameManager.Start_PVP_Game();

		dataManager.Init(Singleton<PVP_SystemSupport>.Instance.AI_Matching);

		user1 = dataManager.pvpUser1_Info;
		user2 = dataManager.pvpUser2_Info;
		dataInited = true;
		
		timer.Init();
		gameOver = false;

		// Timers, counters and connection checks start only here, so none of them run while the
		// loading popup is shown.
		Singleton<PVP_SystemSupport>.Instance.SystemUI.OpenLoadingPopup(() => { //페이드 아웃 풀려나면 불리는 콜백
			Singleton<BallManager>.Instance.ShootType = BallShootType.NORMAL;
			timer.TimerStart();
			user1.CountStart();
			user1.UpdateBallCountLabel(Singleton<BlockManager>.Instance.nowMap.ballLife);
			user2.CountStart();
			user2.UpdateBallCountLabel(Singleton<BlockManager>.Instance.nowMap.ballLife);
			
			SelfNetworkCheck();
			
			Debug.Log("Call BackKeyInputStart");
			gameStarted = true;

			//10초동안 연결을 못 시도하면 게임오버체킹
			Singleton<PVP_SystemSupport>.Instance.StartCheckConnection();
			Singleton<PVP_SystemSupport>.Instance.SendConnectionInfoStart();
			Singleton<PVP_SystemSupport>.Instance.SystemUI.BackKeyInputStart();
		});
	}

	/// <summary>
	/// Stores the pause moment only for a started, unfinished game; _isPaused is set on every call.
	/// </summary>
	void OnApplicationPause(bool pause) {
		_isPaused = true;
		if(pause && !IsGameOvered && GameStarted) {
			_pauseTime = System.DateTime.Now;
		}
	}

	/// <summary>
	/// An absence of 10 seconds or more shows the local disconnect popup, and a shorter one sends a
	/// still-connected message. For example, paused at 12 s and back at 25 s gives 13 s and the
	/// popup.
	/// </summary>
	void OnApplicationFocus() {
		if(_pauseTime != System.DateTime.MinValue) {
			if((System.DateTime.Now - _pauseTime).TotalSeconds >= 10) {
				Singleton<PVP_SystemSupport>.Instance.SystemUI.ClientDisconnectPopup(true);
			} else {
				if(_isPaused) {
					Singleton<PVP_SystemSupport>.Instance.eventManager.SendStillConnected();
					_isPaused = false;
				}
			}
			_pauseTime = System.DateTime.MinValue;
		}
	}

	public void SelfNetworkCheck() {
		if(Singleton<PVP_SystemSupport>.Instance.AI_Matching)	return;
		_selfNetCheckCoroutine = StartCoroutine(StackDisconectTime());
	}

	public void StopSelfNetworkCheck() {
		if(_selfNetCheckCoroutine == null)	return;
		StopCoroutine(_selfNetCheckCoroutine);
		_selfNetCheckCoroutine = null;
	}

	/// <summary>
	/// Offline time accumulates and is not reset on reconnect. For example, 6 s offline, a
	/// reconnect, then 4 s more reaches 10 and shows the popup. The loop ends without action once
	/// an end condition is met.
	/// </summary>
	private IEnumerator StackDisconectTime() {
		float stackTime = 0;
		while(!CheckTimeOver() && !CheckUserEnd()) {
			if(!Net_ST.I.IsConnect()) {
				stackTime += Time.unscaledDeltaTime;
			}
			if(stackTime >= 10.0f) {
				Singleton<PVP_SystemSupport>.Instance.SystemUI.ClientDisconnectPopup(true);
				yield break;
			}
			yield return null;
		}
	}
}
