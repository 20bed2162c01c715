using UnityEngine;

public class StarUI : MonoBehaviour
{
    public UILabel starText;
    public PopupParent PopPa = null;

    public bool UpdateLater = false;
    public int lateUpdateStar;

    void Start ()
    {
        starText.text = Net_ST.I.INVEN_GEM.ToString();
    }

	void Update ()
    {
        // While UpdateLater is set, the label keeps its last text instead of following INVEN_GEM.
        if(UpdateLater)
        {
            return;
        }
        starText.text = Net_ST.I.INVEN_GEM.ToString();
    }

    public void OpenShop()
    {
        // With no connection the tap does nothing.
        if(!Net_ST.I.IsConnect())
        {
            return;
        }

        // The shop opens only from WAIT. Switching to POPUP first makes further taps do nothing
        // until the state is back to WAIT.
        if( Singleton<BallManager>.Instance.GameState == (int)GlobalDefines.g_GameState.WAIT )
        {
            Singleton<BallManager>.Instance.GameState = (int)GlobalDefines.g_GameState.POPUP;
            PopPa.ShopLitePopup(0);
        }
    }
}
