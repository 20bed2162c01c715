using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs the game-over screen. OnEnable shows the result for the current mode: for classic, the
/// score and best score, a save of a new best, and a count toward the star-rating prompt; for
/// stage, a failure text and sound. Update holds the game in the POPUP state and maps the back key
/// to GoToHome. GoToHome and ResetGame both go through ShowAd, so an interstitial may play before
/// the main scene loads or a new game starts.
/// </summary>
public class GameOverUI : MonoBehaviour
{
	public UILabel finalScore;
	public PopupParent PopPa;
	private bool _backKeyClicked = false;
	public GameObject bestScore;
    
    private D_Int32 m_net_highscore;
    private D_Int32 m_net_bestscore;
	
	public GameObject StageResultTitle;
	public GameObject StageResultText;
	public GameObject ClassicResultTitle;
	public GameObject ClassicResultScore;
	public GameObject ClassicResultBest;
	
	public void ShareScore()
	{
		string mode = string.Empty;
		switch(Singleton<BlockManager>.Instance.NowMode)
		{
			case BlockManager.GameMode.CLASSIC:
			mode = "무한모드";
			break;
			case BlockManager.GameMode.PVP:
			mode = "대전모드";
			break;
			case BlockManager.GameMode.STAGE:
			mode = "스테이지모드";
			break;
		}
		// The share tap is logged under the current mode's name. Modes outside the three cases log
		// with an empty prefix.
		TrackingDataReport.Report.LogAdd(string.Format("{0}_끝난뒤_공유하기_클릭_수", mode), 1);
		
		string title = STM.I.Trans("벽돌깨기") + " " + STM.I.Trans("월드 챔피언");
		string text = STM.I.Trans("지금 같이 즐겨보세요~ 아래 버튼 터치~") + "http://downloads.example/game.html";
		
		Device.ShareText(title, text);
	}
	
	void OnEnable()
	{
		_backKeyClicked = false;
		
		if(PopPa.airship != null)
			Destroy(PopPa.airship);
		
		Singleton<BallManager>.Instance.saveMultiplied = false;
		
		if(Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.CLASSIC)
		{
			finalScore.text = Singleton<PlayerManager>.Instance.classicScore.ToString();
			
			// A score equal to the best means this game set or tied it, so the best score is sent
			// through OFF_Save under the key "best_score".
			if(Singleton<PlayerManager>.Instance.classicScore == Singleton<PlayerManager>.Instance.bestscore)
			{
				Dictionary<string, string> dic = new Dictionary<string, string>();
				dic.Add("best_score", Singleton<PlayerManager>.Instance.classicScore.ToString());
				
				StartCoroutine(Net_ST.I.OFF_Save(dic));
			}
			
			bestScore.GetComponent<UILabel>().text = Singleton<PlayerManager>.Instance.bestscore.ToString();
			
			// Each classic game over adds one to the rating counter. PlayerManager then decides
			// whether the rating prompt is due.
			Singleton<PlayerManager>.Instance.starRatingCount_classic++;
			
			if(Singleton<PlayerManager>.Instance.NeedOpenStarRatingPopup)
				PopPa.OpenStarRatingPopup();
		}
		else if(Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.STAGE)
		{
			StageResultText.GetComponent<UILabel>().text = STM.I.Trans("실패");
			GetComponent<UIPlaySound>().Play();
		}
		
		// Each result widget shows only for its own mode, so in PVP all five are hidden.
		StageResultText.SetActive(Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.STAGE);
		StageResultTitle.SetActive(Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.STAGE);
		
		ClassicResultBest.SetActive(Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.CLASSIC);
		ClassicResultTitle.SetActive(Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.CLASSIC);
		ClassicResultScore.SetActive(Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.CLASSIC);
	}
	
	void Update()
	{
		// The game state is held at POPUP every frame while this screen is up.
		Singleton<BallManager>.Instance.GameState = (int)GlobalDefines.g_GameState.POPUP;
		
		// The flag makes the back key trigger GoToHome only once, even while an ad delays the
		// scene change.
		if(Input.GetKeyUp(KeyCode.Escape) && !_backKeyClicked)
		{
			GoToHome();
			_backKeyClicked = true;
		}
	}
	
	public void GoToHome()
	{
		StartCoroutine(ShowAd(() =>
		{
			Singleton<BallManager>.Instance.MakeNewGame();
			
			// The transition popup is placed at the origin on the UI layer so it draws over this
			// screen.
			GameObject obj = STM.I.PopupEyecatch(transform, true, "MainScene");
			obj.transform.localPosition = Vector3.zero;
			obj.layer = LayerMask.NameToLayer("UI");
		}));
	}
        
    /// <summary>
    /// 광고 컨트롤 코루틴
    /// </summary>
    IEnumerator ShowAd(System.Action action)
    {
        // The action runs whether or not an ad is shown. When an ad is shown, the action waits
        // until the ad coroutine ends.
        if(Singleton<PersonalADManager>.Instance.CheckAdShow())
            yield return Singleton<PersonalADManager>.Instance.ShowAd(true, "게임 오버 전면광고");
        
        action();
    }
	
	public void ResetGame()
	{
		StartCoroutine(ShowAd(() =>
		{
			// The classic multiply flag is cleared whatever the current mode is.
			Singleton<BallManager>.Instance.SetMultiplyUsed(BlockManager.GameMode.CLASSIC, false);
			
			gameObject.SetActive(false);
			
	
			if(Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.CLASSIC)
			{
				Singleton<BallManager>.Instance.MakeNewGame();
			}
			else if(Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.STAGE)
			{
				
				// A stage restart reloads the same map by its index, while classic starts a new
				// game with no argument.
				Singleton<BallManager>.Instance.MakeNewGame(Singleton<BlockManager>.Instance.nowMap.index);
			}
		}));
	}
}
