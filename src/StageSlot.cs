/*
 * Draws one stage cell of the map and starts that stage when tapped. Init sets the id, shows the
 * cleared, locked or current background from the _open code, fills earned stars from
 * PlayerManager.ClearStar and picks the arrow toward the next stage. It then calls
 * SetSpritesByIndex for the art of the stage's 25-stage group. StageUI reuses one slot for
 * different stages, so Init resets every part it touches.
 */
using System;
using UnityEngine;

/// <summary>
/// 하나의 칸에 대한 데이터를 다룸
/// </summary>
public class StageSlot : MonoBehaviour
{
    public StageUI UImama;
    public int id = 0;
    public GameObject BG_on;   // 깬 스테이지 배경 오브젝트
    public GameObject BG_off;  // 아직 안 깬 배경 오브젝트
    public GameObject BG_now;  // 도전 중인 배경 오브젝트
    public UILabel stageLabel;        // 라벨
    public GameObject starCon;     // 별들을 담는 것
    public GameObject[] stars;      // 별 그림
    public GameObject leftArrow;     // 다음 스테이지 가는 방향 알리는 그림
    public GameObject rightArrow;    // 다음 스테이지 가는 방향 알리는 그림
    public GameObject topArrow;     // 다음 스테이지 가는 방향 알리는 그림
    public GameObject crownObject;     // 별 3개 완료시 보이는 왕관
    public GameObject flagObject;                    // 플래그
    
    public UISprite[] On_Sprites;
    public UISprite[] Off_Sprites;
    public UISprite[] Now_Sprites;
    public UISprite[] StartSprites;

    /// <param name="_id">스테이지 번호</param>
    /// <param name="_open">어떤 종류의 배경을 불러올 것인가</param>
    public void Init(int _id, int _open)
    {
        id = _id;
        // _open codes: 1 is cleared, 0 is locked, 2 is the stage in progress; each code shows
        // exactly one background.
        BG_on.SetActive(_open == 1);
        BG_off.SetActive(_open == 0);
        starCon.SetActive(_open == 1);
        BG_now.SetActive(_open == 2);
        stageLabel.text = (_id + 1).ToString(); // id는 0부터 시작, label 은 1부터 시작이라서 플러스

        // The && keeps ClearStar[id] from being read unless the slot is cleared. Special slots
        // hide the crown again in SetSpritesByIndex, which runs after this.
        crownObject.SetActive(
            (_open == 1) && 
            (Singleton<PlayerManager>.Instance.ClearStar[id]) == 3);
        flagObject.SetActive(_open == 2);
        SetSpritesByIndex(id);

        Transform trans = null;

        // Every star is first reset to its first child, because a recycled slot may still show
        // another stage's stars.
        for (int i = 0; i < stars.Length; i++)
        {
            trans = stars[i].transform;
            trans.GetChild(0).gameObject.SetActive(true);
            trans.GetChild(1).gameObject.SetActive(false);
        }

        if (Singleton<PlayerManager>.Instance.ClearStar.Count > id)
        {
            // Switches the first ClearStar[id] stars to their second child. With 2 earned out of
            // three stars, the third stays reset.
            for (int i = 0; i < Singleton<PlayerManager>.Instance.ClearStar[id]; i++)
            {
                trans = stars[i].transform;
                trans.GetChild(0).gameObject.SetActive(false);
                trans.GetChild(1).gameObject.SetActive(true);
            }
        }

        leftArrow.SetActive(false);
        rightArrow.SetActive(false);
        topArrow.SetActive(false);
        // The last stage in MapDataManager.data gets no arrow. Rows snake, so the last slot of a
        // row points up and the rest point along their row's direction.
        if (_id + 1 != Singleton<MapDataManager>.Instance.data.Count)
        {
            if ((_id + 1) % GlobalDefines.g_MapSlotPerLine == 0)
            {
                topArrow.SetActive(true);
            }
            else
            {
                // Worked with g_MapSlotPerLine = 5: id 3 gives 3 % 10 + 1 = 4 < 5, so right; id 7
                // gives 8 > 5, so left; id 4 already took the top arrow. A result equal to the row
                // length only happens at a row end, so every other slot gets exactly one arrow.
                if (_id % (GlobalDefines.g_MapSlotPerLine * 2) + 1 < GlobalDefines.g_MapSlotPerLine)
                {
                    rightArrow.SetActive(true);
                }
                if (_id % (GlobalDefines.g_MapSlotPerLine * 2) + 1 > GlobalDefines.g_MapSlotPerLine)
                {
                    leftArrow.SetActive(true);
                }
            }
        }
        gameObject.SetActive(true);
    }

    private void SetSpritesByIndex(int index)
    {
        // Stages come in groups of 25, and the 25th stage of each group is special. Index 30 gives
        // bgIndex 31 / 25 = 1 and the number string 02. Index 24, the 25th stage, also gives
        // bgIndex 1.
        int bgIndex = (index + 1) / 25;

        bool isSpecialSlot = ((index + 1) % 25) == 0;

        string spriteName = string.Empty;
        string emptySpriteName = string.Empty;

        if (!isSpecialSlot)
        {
            stageLabel.gameObject.SetActive(true);

            string numberString = (bgIndex + 1) < 10 ? "0" + (bgIndex + 1) : (bgIndex + 1).ToString();

            //green
            spriteName = "stage_clear_high_" + numberString + "_1";
            emptySpriteName = "stage_clear_low_" + numberString;
            On_Sprites[0].spriteName = spriteName;
            On_Sprites[0].MakePixelPerfect();
            On_Sprites[0].transform.localPosition = new Vector3(0, -7.7f);
            On_Sprites[1].spriteName = emptySpriteName;

            //rainbow
            spriteName = "stage_lock_high_" + ((bgIndex % 3) + 1).ToString();
            emptySpriteName = "stage_lock_low";
            Off_Sprites[0].spriteName = spriteName;
            Off_Sprites[0].MakePixelPerfect();
            Off_Sprites[0].transform.localPosition = new Vector3(0, -7.7f);
            Off_Sprites[1].spriteName = emptySpriteName;

            //Star by level
            foreach (UISprite sp in StartSprites)
            {
                sp.spriteName = "stage_star_empty_" + numberString;
            }

            
            crownObject.GetComponent<UISprite>().spriteName = "icon_perfect_" + numberString;
        }
        else
        {
            stageLabel.gameObject.SetActive(false);

            // A special slot's own bgIndex is already one higher than the rest of its group, so it
            // is used without + 1. Index 24 therefore gets 01, matching indexes 0 to 23.
            string numberString = bgIndex < 10 ? "0" + bgIndex : bgIndex.ToString();


            crownObject.SetActive(false);

            //green
            spriteName = "stage_clear_high_" + numberString + "_2" ;
            emptySpriteName = "stage_clear_low_" + numberString ;
            On_Sprites[0].spriteName = spriteName;
            On_Sprites[0].MakePixelPerfect();
            On_Sprites[0].transform.localPosition = new Vector3(0, -9);
            On_Sprites[1].spriteName = emptySpriteName;

            //rainbow
            spriteName = "stage_clear_high_" + numberString + "_2" ;
            emptySpriteName = "stage_lock_low";
            Off_Sprites[0].spriteName = spriteName;
            // A locked special slot reuses the cleared art, drawn through the grayscale material
            // loaded from Resources.
            Off_Sprites[0].material = Resources.Load<Material>("Shaders/grayscale");
            Off_Sprites[0].MakePixelPerfect();
            Off_Sprites[0].transform.localPosition = new Vector3(0, -9);
            Off_Sprites[1].spriteName = emptySpriteName;
            foreach (UISprite sp in StartSprites)
            {
                sp.spriteName = "stage_star_empty_" + numberString;
            }
            crownObject.GetComponent<UISprite>().spriteName = "icon_perfect_" + numberString;
        }


        // The in-progress art is the same for special and normal slots and cycles through three
        // variants: bgIndex 0, 1, 2, 3 give 1, 2, 3, 1.
        spriteName = "stage_play_high_" + ((bgIndex % 3) + 1).ToString();
        emptySpriteName = "stage_play_low";
        Now_Sprites[0].spriteName = spriteName;
        Now_Sprites[0].MakePixelPerfect();
        Now_Sprites[0].transform.localPosition = new Vector3(0, -7.7f);
        Now_Sprites[1].spriteName = emptySpriteName;

    }

    /// <summary>
    /// 자신이 맡은 스테이지로 게임을 시작함
    /// </summary>
    public void DoYourJob()
    {
        UImama.GoStage(id);
    }
}
