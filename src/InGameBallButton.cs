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
		
		// The shop opens only offline-free in state 0. The state is set to 4 first so play waits
		// behind the popup.
		if(Singleton<BallManager>.Instance.GameState == 0)
		{
			Singleton<BallManager>.Instance.GameState = 4;
			PopPa.ShopLitePopup(1);
		}
	}
}
