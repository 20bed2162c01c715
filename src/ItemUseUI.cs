/*
 * Keeps the item popup's gem display and price labels current, refreshing them every frame from
 * the gem count and the item prices.
 */
using UnityEngine;

public class ItemUseUI : MonoBehaviour
{
	public UILabel nowStar;
	public UILabel[] Prices;
	public PopupParent PopPa;
	
	void OnEnable()
	{
	}
	
	public void UIRefresh()
	{
		for(int i = 0; i < Prices.Length; i++)
		{
			Prices[i].text = (Singleton<PlayerManager>.Instance.GetItemPrice(i)).ToString();
			// Labels are indexed from 0, and each price turns gray when the gems fall below it.
			Prices[i].color = (Net_ST.I.INVEN_GEM < Singleton<PlayerManager>.Instance.GetItemPrice(i))? Color.gray: Color.white;
		}
	}
	
	void Update()
	{
		if(nowStar != null)
		{
			nowStar.text = Net_ST.I.INVEN_GEM.ToString();
			
			int j = 0;
			// The loop counts decimal digits to shift the gem label. For example, 150 gems gives 3
			// digits and x = 3*28/2 - 22 = 20. A count of 0 gives 0 digits, so x = -22.
			int tmp = Net_ST.I.INVEN_GEM;
			
			while (tmp > 0)
			{
				tmp /= 10;
				j++;
			}
			
			nowStar.transform.localPosition = new Vector3(j * 28 / 2 - 22, nowStar.transform.localPosition.y);		
		}
		
		UIRefresh ();
	}
}
