using UnityEngine;

/// <summary>
/// Runs the continue screen that opens when a game is lost. It offers a paid continue with gems
/// (classic only) or a rewarded-video continue, under a countdown of about ten seconds. OnEnable
/// skips straight to the game-over or stage-result popup when no continue chances remain. Update
/// holds the game in the POPUP state and ticks the countdown. The countdown stops while any of the
/// three pause flags is set, and when it runs out the screen hands over to the same result popups.
/// The ad path pauses the countdown until the ad succeeds, or until the failure popup is confirmed
/// through CallBack.
/// </summary>
public class ContinueUI : MonoBehaviour
{
	private float retryTime;
	public UILabel retryLabel;
	int nowCount;
	public GameObject gameOverUI;
	public GameObject starButton;
	public GameObject watchButton;
	public UILabel starPrice;
	public UILabel titleLabel;
	public PopupParent PopPa;
	
	[System.NonSerialized]
	public bool pause;
	[System.NonSerialized]
	public bool gameExitPause;
	public bool poorPause;
	
	private bool showIntersitial;
	private bool resetStage;

	void OnEnable()
	{
		showIntersitial = false;
		// 10.9 lets the label first show 10. On the first frame, floor(10.9 - dt) = 10 differs
		// from nowCount (0), so the label is set to 10.
		retryTime = 10.9f;
		pause = false;
		
		if(PopPa.airship != null)
			Destroy(PopPa.airship);
		
		watchButton.SetActive(true);
		starButton.SetActive(true);
		
		// PVP matches neither branch, so the chance checks apply only to classic and stage.
		if(Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.CLASSIC)
		{
			if(Singleton<PlayerManager>.Instance.ContinueChance_Classic == 0)
			{
				gameOverUI.SetActive(true);
				gameObject.SetActive(false);
				
				return;
			}
		}
		else if(Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.STAGE)
		{
			if(Singleton<PlayerManager>.Instance.ContinueChance_Stage == 0)
			{
				PopPa.m_StageClearPopup.SetActive(true);
				PopPa.m_StageClearPopup.GetComponent<StageClearUI>().Init(false, false);
				gameObject.SetActive(false);
				
				return;
			}
		}
		
		starButton.SetActive(Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.CLASSIC);
		
		// The gem price is half the turn count, rounded. For example, Turn 8 costs 4 gems.
		int needMoney = Mathf.RoundToInt(Singleton<BlockManager>.Instance.Turn/2f);
		
		// When offline and short of gems, the star button is hidden and the watch button is
		// centred at x = 0.
		if(!Net_ST.I.IsConnect() && Net_ST.I.INVEN_GEM < needMoney)
		{
			starButton.SetActive(false);
			
			watchButton.transform.localPosition = new Vector3(0, watchButton.transform.localPosition.y);
		}
			
		starPrice.text = needMoney.ToString();
		
		// The stage reset is deferred to the next Update, which sets PLAYING_STAGE back to "1"
		// once.
		if(STD.I.PLAYING_STAGE != "1") resetStage = true;
	}

	void Update ()
	{
		if(resetStage)
		{
			resetStage = false;
			
			STD.I.PLAYING_STAGE = "1";
		}
		
		// The game state is held at POPUP every frame while this screen is up.
		Singleton<BallManager>.Instance.GameState = (int)GlobalDefines.g_GameState.POPUP;
		
		if(!pause && !gameExitPause && !poorPause)
		{
			retryTime -= Time.deltaTime;
			// The label grows by half a unit per second and snaps back to scale 1 each time the
			// shown number changes, so it pulses once per second.
			retryLabel.transform.localScale += new Vector3(1,1,0) * Time.deltaTime / 2;
			
			if(Mathf.FloorToInt(retryTime) != nowCount)
			{
				nowCount = Mathf.FloorToInt(retryTime);
				retryLabel.text = nowCount.ToString();
				
				retryLabel.transform.localScale = Vector3.one;
			}
			
			// Ending at 0.5 rather than 0 means the last number shown is 0 only briefly before the
			// result popup opens.
			if(retryTime <= 0.5f)
			{
				pause = true;
				
				if(Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.CLASSIC)
				{
					gameOverUI.SetActive(true);
				}
				else
				{
					PopPa.m_StageClearPopup.SetActive(true);
					PopPa.m_StageClearPopup.GetComponent<StageClearUI>().Init(false, false);
				}
				
				gameObject.SetActive(false);
			}
		}
		
		// The back key takes one second off the countdown for each press.
		if(Input.GetKeyUp(KeyCode.Escape))
			CountFast();
	}
	
	public void CountFast()
	{
		retryTime -= 1;
	}
	
	public void StarReattack()
	{
		int needMoney = Mathf.RoundToInt(Singleton<BlockManager>.Instance.Turn/2f);
		
		if(Net_ST.I.INVEN_GEM >= needMoney)
		{
			Singleton<PlayerManager>.Instance.AddStar(-1 * needMoney);
			
			Singleton<BallManager>.Instance.ReAttak();
			
			gameObject.SetActive(false);
		}
		else
		{
			// poorPause stops the countdown while the not-enough-gems popup is open.
			poorPause = true;
			
			PopPa.PoorPopup();
		}
	}
	
	public void ReAttack()
	{
		if(!Net_ST.I.IsConnect()) return;
		
		// The countdown is paused before the ad starts, so it cannot expire during the video.
		pause = true;
		
		
		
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
		TrackingDataReport.Report.LogAdd(string.Format("{0}_게임_이어하기_광고", mode), 1);
		
		Singleton<PersonalADManager>.Instance.RewardVideoAd(PopPa.transform, VideoSuccess, VideoFalse, "이어하기");
	}
	
	public void VideoSuccess()
	{
		Singleton<BallManager>.Instance.ReAttak();
		
		gameObject.SetActive(false);
	}
	
	public void VideoFalse()
	{
		// The popup calls the method named "CallBack" on this component with the given tag. That
		// call is how the countdown resumes after a failed ad.
		STM.I.PopupOk(this, transform.parent, "알림", "실패", "CallBack", "광고이어하기실패");
	}
	
	public void CallBack(string type)
	{
		switch(type)
		{
			case "광고이어하기실패":
			pause = false;
			break;
		}
	}
}
