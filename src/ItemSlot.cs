/*
 * Drives one in-game item button with kind 1 to 4. OnEnable reloads the saved used flags for kinds
 * 1 to 3 into PlayerManager. Update mirrors the flag for this kind and shows either the gem price
 * or a free label. DoYourJob checks the item's preconditions, charges gems only when the item was
 * used before, applies the effect, saves the used state and player data, and closes the popup.
 */
using UnityEngine;
using System.Collections;

public class ItemSlot : MonoBehaviour
{
	public int kind;
	public PopupClose close;
	public ItemUseUI UImama;
	public UILabel PriceLabel;
	public bool Used;
	
	void OnEnable()
	{
		switch(kind)
		{
	case 1:
			// The flag is stored as text under "itemId" plus the kind plus "Used", with "false" as
			// the default, so an item never used counts as free.
			Singleton<PlayerManager>.Instance.SkillHpHalf_Used = System.Boolean.Parse(Net_ST.I.LOADTEXT("itemId" + 1 +"Used","false"));
			break;

	case 2:
			Singleton<PlayerManager>.Instance.SkillDouble_Used = System.Boolean.Parse(Net_ST.I.LOADTEXT("itemId" + 2 +"Used","false"));
			break;

	case 3:
			Singleton<PlayerManager>.Instance.SkillUndo_Used = System.Boolean.Parse(Net_ST.I.LOADTEXT("itemId" + 3 +"Used","false"));
			break;
		default:
			break;
		}
	}
	
	void Update()
	{
		switch(kind)
		{
	case 1:
			Used = Singleton<PlayerManager>.Instance.SkillHpHalf_Used;
			break;

	case 2:
			Used = Singleton<PlayerManager>.Instance.SkillDouble_Used;
			break;

	case 3:
			Used = Singleton<PlayerManager>.Instance.SkillUndo_Used;
			break;
		default:
			break;
		}
		
		if(Used)
		{
			PriceLabel.text = Singleton<PlayerManager>.Instance.GetItemPrice(kind).ToString();
			// The price turns gray when the gem count is below it.
			PriceLabel.color = (Net_ST.I.INVEN_GEM < Singleton<PlayerManager>.Instance.GetItemPrice(kind))? Color.gray: Color.white;
		}
		else
		{
			PriceLabel.text = STM.I.Trans("무료");
		}
	}
	
	public void DoYourJob()
	{
		// The checks run in order. Items must be allowed at all. Kind 2 is refused when a multiply
		// is already saved or was used in this mode. Kind 1 is refused when
		// BlockManager.AllBlockHpCheckAs1 reports true.
		if(!Singleton<BlockManager>.Instance.itemAvaliable) return;
		if(kind == 2)
		{
			if(Singleton<BallManager>.Instance.saveMultiplied) return;
			if(Singleton<BallManager>.Instance.GetMultiplyUsed(Singleton<BlockManager>.Instance.NowMode)) return;
		}
		if(kind == 1 && Singleton<BlockManager>.Instance.AllBlockHpCheckAs1()) return;
		
		
		// Only a repeat use costs gems. If gems are short, outside PVP the poor popup opens with
		// the state set to POPUP, while in PVP the tap is just ignored.
		if(Used)
		{
			if(Net_ST.I.INVEN_GEM >= Singleton<PlayerManager>.Instance.GetItemPrice(kind))
			{
				Singleton<PlayerManager>.Instance.AddStar(-1 * Singleton<PlayerManager>.Instance.GetItemPrice(kind));
			}
			else
			{
				if(Singleton<BlockManager>.Instance.NowMode != BlockManager.GameMode.PVP)
				{
					UImama.PopPa.PoorPopup();
					Singleton<BallManager>.Instance.GameState = (int)GlobalDefines.g_GameState.POPUP;
				}
				
				return;
			}
		}
		
		switch(kind)
		{
			case 1:
			// Kind 1 passes 0.5 and kind 4 passes 1 to BreakBlockAll. Kinds 1 and 2 also save a
			// flag under their GlobalDefines key, and kind 3 undoes the last action.
			Singleton<BlockManager>.Instance.BreakBlockAll(0.5f);
			Net_ST.I.SAVETEXT(GlobalDefines.g_ItemHalfSaveTarget,"true");
			Singleton<PlayerManager>.Instance.SkillHpHalf_Used = true;
			break;
			case 2:
			Singleton<BallManager>.Instance.MultiplyBallIngre(2);
			Singleton<BallManager>.Instance.multiplyUsed = true;
			Net_ST.I.SAVETEXT(GlobalDefines.g_ItemDoubleSaveTarget,"true");
			Singleton<PlayerManager>.Instance.SkillDouble_Used = true;
			break;
			case 3:
			Singleton<BlockManager>.Instance.UndoAction();
			Singleton<PlayerManager>.Instance.SkillUndo_Used = true;
			break;
			case 4:
			Singleton<BlockManager>.Instance.BreakBlockAll(1);
			break;
		}

		// The used flag is saved for every kind, so the next use of this kind is paid.
		Net_ST.I.SAVETEXT("itemId"+kind+"Used","true");
		// UseItem is given the kind minus one, so kind 1 maps to 0.
		Singleton<PlayerManager>.Instance.UseItem((kind-1));
		
		Singleton<DataManager>.Instance.Save_playerData(Singleton<BlockManager>.Instance.NowMode);
		
			close.DoYourJob();
	}
	
	/// <summary>
	/// Waits for an interstitial ad to finish, then runs the callback.
	/// </summary>
	public IEnumerator ProcessUndo(System.Action callback){
		yield return StartCoroutine(G.Ads.InterstitialAd.ProcessShow("다시 던지기"));
		callback();
	}
}
