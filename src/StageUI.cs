/*
 * Shows a long, snaking stage map while keeping a fixed pool of StageSlot objects, just enough for
 * the rows within g_MapScrollWatch of seeingLine. Start creates the pool for the first window and
 * lets slotGrid lay it out. After that, Update turns the map's y position into a row. When the row
 * changes, ResetState moves slots outside the new window into waitList, and slotGridArrange
 * re-initializes the window's cells from the pool. SlotInit stores the in-progress slot in
 * lastSlot, which FlagRenewal reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 스테이지 UI에 대한 전반적인 데이터를 다룸
/// </summary>
public class StageUI : MonoBehaviour
{
    [SerializeField] private LastUnClearedStageFlag stageFlag = null;

    List<StageSlot> slotList;       // 현재 제작된 슬롯을 담음
    /// <summary>
    /// The slots of slotList outside the watched rows. Recycling only takes slots from this list.
    /// </summary>
    List<StageSlot> waitList;       // 현재 보이지 않으나 있는 슬롯을 담음
    public GameObject slotSample;
    public UIGrid slotGrid;
    int makeSlots = 0;
    public Transform popupParent;
    public UIPanel ownPanel;
    /// <summary>
    /// The slot whose index equals stageMark. It stays null until SlotInit reaches that stage.
    /// </summary>
    GameObject lastSlot = null;
    
    /// <summary>
    /// 현재 스테이지 수에 맞추어 진행되는 배경을 조정해줌
    /// </summary>
    public void FocusOnStageMark()
    {
        if(Singleton<PlayerManager>.Instance.stageMark <= 10)
        {
            return;
        }
        //아무리 커도 485까지만 가능함. 너무 많이까면 카메라가 드래그를 못함
        int temp = Mathf.Clamp(Singleton<PlayerManager>.Instance.stageMark, 0, 485);
        // A multiple of the row length is moved back one, so a row's last stage counts in its own
        // row. With 5 per line, stageMark 20 gives 19 / 5 - 1 = 2 rows of g_MapSlotTermY, while 21
        // gives 3.
        temp = (temp % GlobalDefines.g_MapSlotPerLine == 0) ? temp -1 : temp;

        int Y = (temp / GlobalDefines.g_MapSlotPerLine - 1) * GlobalDefines.g_MapSlotTermY;

        //원래 포지션을 가지고 와서 전체 판의 높이를 Y만큼 조정해줌
        Vector3 origin = transform.localPosition;
        origin.y = Y;
        transform.localPosition = origin;

    }


    void Start()
    {
        slotList = new List<StageSlot>();
        waitList = new List<StageSlot>();

        Singleton<DataManager>.Instance.Table_Load();

        // The window covers rows seeingLine - g_MapScrollWatch through seeingLine +
        // g_MapScrollWatch, given as stage numbers with an exclusive end. Only this first pass
        // repositions the grid, which places the newly made slots.
        slotGridArrange(
            (seeingLine - GlobalDefines.g_MapScrollWatch) * GlobalDefines.g_MapSlotPerLine,
            (seeingLine + 1 + GlobalDefines.g_MapScrollWatch) * GlobalDefines.g_MapSlotPerLine,
            true);
        ResetState();
        FocusOnStageMark();


    }
    [SerializeField] int seeingLine = 8;

    void Update()
    {
        // The row is 2 plus whole rows of g_MapSlotTermY scrolled. It is clamped between 8 and
        // data.Count - 8, and only a change triggers the rearrange.
        int realSeeingLine = 2 + (int)(transform.localPosition.y / GlobalDefines.g_MapSlotTermY);
        realSeeingLine = Mathf.Clamp(realSeeingLine, 8, Singleton<MapDataManager>.Instance.data.Count-8);

        if (realSeeingLine != seeingLine)
        {
            seeingLine = realSeeingLine;
            ResetState();
        }
    }

    /// <summary>
    /// 패널 배경 위치의 미세조정
    /// </summary>
    public void Init()
    {
        // Rows to scroll, floored at zero: with 5 per line, stageMark 17 gives (17 - 5) / 5 = 2.
        // The panel moves up by that many rows while clipOffset moves down by the same amount.
        int rowOffset = (Singleton<PlayerManager>.Instance.stageMark - GlobalDefines.g_MapSlotPerLine)/GlobalDefines.g_MapSlotPerLine ;
        rowOffset = rowOffset < 0 ? 0 : rowOffset;
        ownPanel.transform.localPosition = new Vector3(0, rowOffset * GlobalDefines.g_MapSlotTermY);
        ownPanel.clipOffset = new Vector2(0, -1 * rowOffset * GlobalDefines.g_MapSlotTermY);
    }

    /// <summary>
    /// seeingLine을 기준으로 전체 슬롯 재배치를 시도함.
    /// </summary>
    public void ResetState()
    {
        waitCustomerAdd((seeingLine - GlobalDefines.g_MapScrollWatch) * GlobalDefines.g_MapSlotPerLine,
            (seeingLine + 1 + GlobalDefines.g_MapScrollWatch) * GlobalDefines.g_MapSlotPerLine);
        slotGridArrange((seeingLine - GlobalDefines.g_MapScrollWatch) * GlobalDefines.g_MapSlotPerLine,
            (seeingLine + 1 + GlobalDefines.g_MapScrollWatch) * GlobalDefines.g_MapSlotPerLine);
    }

    /// <summary>
    /// _startNum~_endNum 까지의 슬롯이 아니면 waitList로 이동시킴
    /// </summary>
    /// <param name="_startNum"></param>
    /// <param name="_endNum"></param>
    void waitCustomerAdd(int _startNum , int _endNum)
    {
        waitList.Clear();
        for(int i = 0; i < slotList.Count; i++)
        {
            if(slotList[i].id < _startNum || slotList[i].id >= _endNum)
            {
                waitList.Add(slotList[i]);
            }
        }
    }

    /// <summary>
    /// _startNum~_endNum 까지 들어오는 슬롯에 대하여 순차적으로 SlotInit 호출
    /// </summary>
    /// <param name="_startNum"></param>
    /// <param name="_endNum"></param>
    /// <param name="_reposition"></param>
    void slotGridArrange(int _startNum,int _endNum ,bool _reposition = false)
    {
        int start = Mathf.Clamp(_startNum, 0, Singleton<MapDataManager>.Instance.data.Count);
        int end = Mathf.Clamp(_endNum, 0, Singleton<MapDataManager>.Instance.data.Count);

        int count = 0;
        // Walks whole rows, from the row of start to the row of end inclusive; data.Count bounds
        // both ends.
        for (int i = start / GlobalDefines.g_MapSlotPerLine; i < end / GlobalDefines.g_MapSlotPerLine+1 ; i++)
        {
            count = 0;
            // Even rows fill left to right, so a cell's order and its stage index match; filling
            // stops at end.
            if (i % 2 == 0)
            {
                for (int k = 0; k < GlobalDefines.g_MapSlotPerLine; k++)
                {
                    if (i * GlobalDefines.g_MapSlotPerLine + count >= end)
                    {
                        break;
                    }
                    SlotInit(i * GlobalDefines.g_MapSlotPerLine + count, i * GlobalDefines.g_MapSlotPerLine + k);
                    count++;
                }
            }
            else
            {
                // Odd rows run backwards: order counts up while the stage index counts down. With
                // 5 per line and end 8, row 1 gives orders 5 and 6 with index -1, then orders 7, 8
                // and 9 with stages 7, 6 and 5.
                for (int k = GlobalDefines.g_MapSlotPerLine - 1; k >= 0; k--)
                {
                    if (i * GlobalDefines.g_MapSlotPerLine + k >= end)
                    {
                        SlotInit(i * GlobalDefines.g_MapSlotPerLine + count, -1);
                        count++;
                    }
                    else
                    {
                        SlotInit(i * GlobalDefines.g_MapSlotPerLine + count, i * GlobalDefines.g_MapSlotPerLine + k);
                        count++;
                    }

                }
            }
        }
        if (_reposition)
        {
            slotGrid.Reposition();
        }
    }

    /// <summary>
    /// 스테이지 마크의 재배치
    /// </summary>
    private void FlagRenewal()
    {
        // Adds the grid's local position to lastSlot's, which gives the slot's place in the grid's
        // parent space for the flag.
        Vector3 position = slotGrid.transform.localPosition;
        position += lastSlot.transform.localPosition;
        stageFlag.Init(position);
    }

    /// <summary>
    /// 각 슬롯에 대한 초기화 및 리스트에 저장
    /// </summary>
    /// <param name="_order"> 생성될 슬롯이 쌓이는 순서</param>
    /// <param name="_index"> 이전의 슬롯에서 결정된 인덱스 </param>
    public void SlotInit(int _order,int _index)
    {
        GameObject obj;
        StageSlot slot = null;

        /*  예외처리 부분*/
        if (seeingLine - GlobalDefines.g_MapScrollWatch > _order / GlobalDefines.g_MapSlotPerLine ||
            _order / GlobalDefines.g_MapSlotPerLine > seeingLine + GlobalDefines.g_MapScrollWatch)
        {
            // Cells whose row, taken from _order, lies outside the watched rows are ignored.
            return;
        }
        /*  예외처리 끝  */

        if (slotList.Count < GlobalDefines.g_MapSlotPerLine * (GlobalDefines.g_MapScrollWatch * 2 + 1))
        {
            // Until the pool holds one slot per cell of the window, each call makes a new slot at
            // zero under slotGrid, left for Reposition to place.
            obj = Instantiate(slotSample);
            slot = obj.GetComponent<StageSlot>();

            obj.transform.parent = slotGrid.transform;
            obj.transform.localScale = slotSample.transform.localScale;
            obj.transform.localPosition = Vector3.zero;
            obj.name = "Slot_" + _order;
            ++makeSlots;
            slotList.Add(slot);
        }
        else
        {
            for (int i = 0; i < slotList.Count; i++)
            {
                if (slotList[i].id == _index)
                {
                    slot = slotList[i];
                    break;
                }
            }

            if (slot == null)
            {
                if (waitList.Count > 0)
                {
                    slot = waitList[0];
                    // Otherwise the first waiting slot is placed by _order: its column times
                    // g_MapSlotTermX, shifted left by half a row (integer division), and its row
                    // times -g_MapSlotTermY. With 5 per line, order 7 lands at x 0, one row down.
                    slot.transform.localPosition = 
                        new Vector3(_order % GlobalDefines.g_MapSlotPerLine * GlobalDefines.g_MapSlotTermX
                        - GlobalDefines.g_MapSlotPerLine / 2 * GlobalDefines.g_MapSlotTermX,
                        (_order / GlobalDefines.g_MapSlotPerLine) * (-GlobalDefines.g_MapSlotTermY));
                    waitList.RemoveAt(0);
                }
                else Debug.Log("Something Lack");
            }
        }

        if (slot != null)
        {
            // An index of -1 only positions a slot; its content is left as it was.
            if (_index != -1)
            {
                if (_index < Singleton<PlayerManager>.Instance.stageMark)
                {
                    slot.Init(_index, 1);
                }
                if (_index > Singleton<PlayerManager>.Instance.stageMark)
                {
                    slot.Init(_index, 0);
                }
                if (_index == Singleton<PlayerManager>.Instance.stageMark)
                {
                    slot.Init(_index, 2);
                    lastSlot = slot.gameObject;
                }
            }
        }
    }

    /// <summary>
    /// 스테이지 정보를 가지고 게임을 시작
    /// </summary>
    /// <param name="_index"></param>
    public void GoStage(int _index)
    {
        // A moving flag is stopped first, and its callback places the flag on lastSlot.
        if (stageFlag.CoroutineRunning)
        {
            stageFlag.StopMove(FlagRenewal);
        }
        Singleton<PlayerManager>.Instance.furtureStage = _index;
        Singleton<BlockManager>.Instance.NowMode = BlockManager.GameMode.STAGE;
        STM.I.PopupEyecatch(popupParent, true, "GameScene_stage");
    }
}
