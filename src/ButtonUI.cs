using UnityEngine;

/// <summary>
/// Switches the in-game button panels each frame from the ball manager's game state and shoot type.
/// It also handles the acceleration toggle and the PVP surrender button.
/// </summary>
public class ButtonUI : MonoBehaviour
{
	public GameObject WaitUI;
	public GameObject ShootUI;
	public GameObject AccelButtonEffect;
	public GameObject surrenderButton_ShootUI;
	public GameObject surrenderButton_WaitUI;
	public UISprite AccelIconSprite1;
	public UISprite AccelIconSprite2;
	public GameObject waitingTextObject;
	public GameObject shootBar;
	private int pastState = -10;
	private Color grayColor = new Color(1,1,1,0.5f);
	
	void Update()
	{
		// WAIT shows the wait UI and SHOOT shows the shoot UI. Any other state leaves both as
		// they were.
		if(Singleton<BallManager>.Instance.GameState == (int)GlobalDefines.g_GameState.WAIT)
		{
			if(Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.PVP)
				ActiveWaitUiObject_PVP();
			
			WaitUI.SetActive(true);
			ShootUI.SetActive(false);
		}
		else if(Singleton<BallManager>.Instance.GameState == (int)GlobalDefines.g_GameState.SHOOT)
		{
			WaitUI.SetActive(false);
			ShootUI.SetActive(true);
		}
		
		// Only one accel icon is enabled for NORMAL or ACCEL. The glow effect shows only in ACCEL.
		// Any other shoot type hides all three.
		AccelIconSprite1.enabled = Singleton<BallManager>.Instance.ShootType == BallShootType.NORMAL;
		AccelIconSprite2.enabled = Singleton<BallManager>.Instance.ShootType == BallShootType.ACCEL;
		AccelButtonEffect.SetActive(Singleton<BallManager>.Instance.ShootType == BallShootType.ACCEL);
	}
	
	public void ActiveWaitUiObject_PVP()
	{
		// Nothing changes until the PVP match has started.
		if(!Singleton<PVP_System>.Instance.GameStarted) return;
		
		// Once user1's turn has ended, the surrender button and waiting text show and the shoot
		// bar hides. Before that, it is the other way round.
		surrenderButton_WaitUI.SetActive(Singleton<PVP_System>.Instance.user1.turnEnd);
		shootBar.SetActive(!Singleton<PVP_System>.Instance.user1.turnEnd);
		waitingTextObject.SetActive(Singleton<PVP_System>.Instance.user1.turnEnd);
	}
	
	public void BallAccelToggle()
	{
		// The balls already in flight are sped up or slowed down before the type flips, so their
		// speed matches the new mode. Types other than NORMAL and ACCEL are left alone.
		if(Singleton<BallManager>.Instance.ShootType == BallShootType.NORMAL)
		{
			Singleton<BallManager>.Instance.AccelRunningBalls();
			Singleton<BallManager>.Instance.ShootType = BallShootType.ACCEL;
		}
		else if(Singleton<BallManager>.Instance.ShootType == BallShootType.ACCEL)
		{
			Singleton<BallManager>.Instance.UnAccelRunningBalls();
			Singleton<BallManager>.Instance.ShootType = BallShootType.NORMAL;
		}
	}
	
	public void SurrenderButton()
	{
		Singleton<PVP_System>.Instance.Surrender();
	}
}
