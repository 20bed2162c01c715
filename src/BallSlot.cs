/*
 * Drives one ball-skin slot in the shop grid. Init reads the ball's table row and the player's
 * ownership and equip state, and uses them to set the price, size, image, tint and which of the
 * buy, own and equip overlays shows. EquipBall and BuyBall change the player's chosen ball, and
 * each then calls back into the owning BallUI, which redraws every slot.
 */
using UnityEngine;

public class BallSlot : MonoBehaviour
{
	public BallUI UImama;
	public int id;
	public TableData_Ball data;
	public GameObject buyObject;
	public GameObject ownObject;
	public GameObject equipObject;
	public UILabel ballPrice;
	public UITexture ballImage;
	public UILabel ballSize;
	
	
	public void Init(int _id)
	{
		id = _id;
		data = Singleton<BallDataManager>.Instance.data[_id];
		
		ballPrice.text = data.price.ToString();
		// A price above the current gem count is drawn in a light gray (180/255 on each channel).
		// Otherwise it is drawn in white.
		ballPrice.color = (Net_ST.I.INVEN_GEM < data.price?new Color(180,180,180,255)/255:Color.white);
		ballSize.text = Singleton<PlayerManager>.Instance.GetSize(data.size).ToString() +"mm";
		
		ballImage.mainTexture = Singleton<PlayerManager>.Instance.ballZip[data.design].texture;
		ballImage.width = Singleton<PlayerManager>.Instance.GetSize(data.size);
		ballImage.height = Singleton<PlayerManager>.Instance.GetSize(data.size);
		
		// At most one overlay fits each state. Not owned (SkinGet 0) shows buy. Owned and chosen
		// shows equip. Owned but not chosen shows own.
		equipObject.SetActive( Singleton<PlayerManager>.Instance.chosenBall == id );
		buyObject.SetActive(Singleton<PlayerManager>.Instance.SkinGet[id] == 0);
		ownObject.SetActive(Singleton<PlayerManager>.Instance.chosenBall != id && Singleton<PlayerManager>.Instance.SkinGet[id] == 1);
		
		if(Singleton<PlayerManager>.Instance.SkinGet[id] == 1)
		{
			// color_stop holds three 0–255 numbers joined by '-'. For example, "255-128-0" becomes
			// the tint (1, 0.502, 0). Only owned balls get this tint.
			string[] st = data.color_stop.Split('-');
			float[] rgb = new float[]{System.Int32.Parse(st[0]), System.Int32.Parse(st[1]), System.Int32.Parse(st[2])};
			
			ballImage.color = new Color(rgb[0]/255f, rgb[1]/255f, rgb[2]/255f);
		}
		gameObject.SetActive(true);
	}
	
	
	public void EquipBall()
	{
		if(Singleton<PlayerManager>.Instance.chosenBall == id) return;
		
		
		Singleton<PlayerManager>.Instance.chosenBall = id;
		
		// The ball in play is swapped only when the stage game scene is active. In any other
		// scene, only the stored choice changes.
		if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "GameScene_stage")
		{
			Singleton<BallManager>.Instance.UpdateBall();
		}
		
		UImama.ResetState();
	}
	
	public void BuyBall()
	{
		if(!UImama.BuyBallCheck(data.price)) return;
		
		Singleton<PlayerManager>.Instance.BallSkinOpen(id, data.price);
		
		// A bought ball is equipped at once. The log line numbers balls from 1, so id 0 is logged
		// as ball 1.
		Singleton<PlayerManager>.Instance.chosenBall = id;
		
		TrackingDataReport.Report.LogAdd(string.Format("{0}번 공 구매",id+1), 1);
		
		UImama.ResetState();
	}
}
