/*
 * Every frame, writes a heart timer from Net_ST as minutes and zero-padded seconds into
 * Targetlabel. The label is hidden while Net_ST reports no connection and shown again once it is
 * connected.
 */
using UnityEngine;

public class AdWaitingTimeText : MonoBehaviour {


	public UILabel Targetlabel;
	public AdButton.HeartType heartType;

   	string text;
	// Use this for initialization
	void OnEnable ()
	{
		if (Targetlabel == null)
		{
			Debug.LogError("대기시간을 표시할 라벨이 없습니다.");
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!Net_ST.I.IsConnect())
		{
			Targetlabel.gameObject.SetActive(false);
			return;
		}
		else if(!Targetlabel.gameObject.activeSelf)
		{
			Targetlabel.gameObject.SetActive(true);
		}
		// Only HEART and HEART2 assign text, and any other type leaves the previous string on the
		// label; e.g. 125 seconds gives "2:05".
		switch (heartType)
		{      
		    case AdButton.HeartType.HEART:
		 	    text = (Net_ST.I.INVEN_HEART_SEC / 60).ToString() + ":" + (Net_ST.I.INVEN_HEART_SEC % 60).ToString("D2");
		    break;
		    case AdButton.HeartType.HEART2:        
		        text = (Net_ST.I.INVEN_HEART2_SEC / 60).ToString() + ":" + (Net_ST.I.INVEN_HEART2_SEC % 60).ToString("D2"); 
		    break;        
		}
        Targetlabel.text = text;
    }
}
