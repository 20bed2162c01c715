using UnityEngine;

public class InGameBallButton : MonoBehaviour
{
	public PopupParent PopPa;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void OpenShop()
	{
		if(!Net_ST.I.IsConnect()) return;
		
		// The shop opens only in the WAIT state. The state is set to POPUP first so play waits
		// behind the popup.
		if(Singleton<BallManager>.Instance.GameState == (int)GlobalDefines.g_GameState.WAIT)
		{
			Singleton<BallManager>.Instance.GameState = (int)GlobalDefines.g_GameState.POPUP;
			PopPa.ShopLitePopup(1);
		}
	}
}
