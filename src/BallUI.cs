/*
 * Lists every ball skin as a slot in a grid, reusing slot objects between refreshes. Start loads
 * the tables and ball resources, then calls ResetState. ResetState calls SlotInit for each row of
 * ball data and repositions the grid. On the first call only, it scrolls the panel near the chosen
 * ball. Slots call back into ResetState after a change and into BuyBallCheck, which defers to the
 * shop popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallUI : MonoBehaviour
{
	public ScriptPopupShopLite UImama;
	private List<BallSlot> slotList;
	public GameObject slotSample;
	public UIGrid slotGrid;
	public UIPanel ownPanel;
	
	private int makeSlots;
	private bool opened;
	
	void Start()
	{
		slotList = new List<BallSlot>();
		
		Singleton<DataManager>.Instance.Table_Load();
		Singleton<PlayerManager>.Instance.BallResourceInit();
		opened = true;
		ResetState();
	}
	
	
	public void ResetState()
	{
		for(int i=0;i<Singleton<BallDataManager>.Instance.data.Count;i++)
		{
			SlotInit(i,i);
		}
		
		slotGrid.Reposition();
		
		if(opened)
		{
			// The scroll is in steps of 260 units for every three balls past the first three. For
			// example, chosenBall 10 gives (10-3)/3 = 2, which sets the panel y to 520 and the
			// clip offset to -520. Low indexes clamp to 0.
			int posValue = (Singleton<PlayerManager>.Instance.chosenBall-3)/3;
			posValue = posValue < 0? 0 : posValue;
			
			ownPanel.transform.localPosition = new Vector3(0, posValue * 260);
			ownPanel.clipOffset = new Vector2(0, posValue * -260);
			
			opened = false;
		}
	}
	
	
	public void SlotInit(int _order, int _index)
	{
		GameObject obj;
		
		BallSlot slot = null;
		
		// A new slot is made only when the order is past the count already made. Otherwise the
		// existing slot whose id matches _index is reused. ResetState passes the same value for
		// both, so slot i keeps ball i.
		if(makeSlots <= _order)
		{
			obj = Instantiate(slotSample);
			slot = obj.GetComponent<BallSlot>();
			obj.transform.parent = slotGrid.transform;
			obj.transform.localScale = slotSample.transform.localScale;
			obj.transform.localPosition = Vector3.zero;
			obj.name = "Slot_" + _order;
			makeSlots++;
			slotList.Add(slot);
		}
		else
		{
			for(int i=0;i<slotList.Count;i++)
			{
				if(slotList[i].id == _index)
				{
					slot = slotList[i];
					break;
				}
			}
		}
		
		slot.Init(_index);
	}
	
	void Update()
	{
	}
	
	public bool BuyBallCheck(int _price)
	{
		return UImama.BuyBallCheck(_price);
	}
}
