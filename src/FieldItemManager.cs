/*
 * Manages a pool of ItemHolder objects on the item grid, plus one-off star effects. GameStart
 * empties the holder list. CreateNewHolder reuses the first inactive holder or instantiates a new
 * one. Holders go back to the pool by being deactivated in BreakHorizonLine or ClearUsedItem, and
 * GameOver destroys them all. WaveItems, BreakHorizonLine and ClearUsedItem skip inactive holders,
 * so activeInHierarchy is what marks a pooled slot as free. FieldItemSupport.Start fills in the
 * prefab and parent references before use.
 */
using UnityEngine;
using System.Collections.Generic;

public class FieldItemManager : Singleton<FieldItemManager> {
    public List<GameObject> Samples;
    public GameObject holderSample;
    public GameObject starEffectSample;
    public GameObject starLabelSample;
    
    public List<ItemHolder> itemHolders;
    public Transform itemParent;
    public Transform starLabelParent;
    public Transform PopupParent;

    // Use this for initialization
    void Start () {

	}

    public void GameStart()
    {
        // Clear only drops the references; holders from an earlier game stay in the scene.
        if(itemHolders == null)
        {
            itemHolders = new List<ItemHolder>();
        }
        else
        {
            itemHolders.Clear();
        }
    }
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Passes the same two values to MovePos of every active holder and leaves inactive pooled
    /// holders alone.
    /// </summary>
    public void WaveItems(int _xpos, int _ypos)
    {
        for(int i = 0; i < itemHolders.Count ; ++i)
        {
            if (itemHolders[i].gameObject.activeInHierarchy)
            {
                itemHolders[i].MovePos(_xpos, _ypos);
            }
        }
    }

    public void BreakHorizonLine(int _start,int _end)
    {
        for (int i = 0; i < itemHolders.Count; ++i)
        {
            if (itemHolders[i].gameObject.activeInHierarchy)
            {
                // Rows are inclusive at both ends: start 2 and end 4 hides holders in rows 2, 3
                // and 4, which frees them for reuse.
                if (_start <= itemHolders[i].mapY && itemHolders[i].mapY <= _end)
                {
                    itemHolders[i].gameObject.SetActive(false);
                }
            }
        }
    }

    public void CreateStarEffect(Vector3 _position, int _starValue = 0,float _starScale = 1.5f)
    {
        GameObject starLabel;
        GameObject starEffect = Instantiate(starEffectSample);
        starEffect.transform.parent = itemParent;
        // The effect is scaled to 100 times _starScale, e.g. 150 by 150 with the default 1.5. A
        // zero _starValue stops after the effect, with no label.
        starEffect.transform.localScale = new Vector3(100f, 100f)* _starScale;
        starEffect.transform.localPosition = _position;
        starEffect.name = "Stars";

        if(_starValue == 0)
        {
            return;
        }

        starLabel = Instantiate(starLabelSample);
        starLabel.transform.parent = itemParent;
        starLabel.transform.localScale = new Vector3(10f, 10f);
        starLabel.transform.localPosition = _position;
        starLabel.name = "StarLabel";
        starLabel.GetComponent<UILabel>().text = "+" + _starValue.ToString();
    }
    public void CreateStarEffectDelay(Vector3 _position, int _starValue, float _starScale, float _delayTime, Vector3 _delayMove)
    {
        GameObject starLabel;
        GameObject starEffect = Instantiate(starEffectSample);
        starEffect.transform.parent = itemParent;
        starEffect.transform.localScale = new Vector3(100f, 100f) * _starScale;
        starEffect.transform.localPosition = _position;
        starEffect.name = "Stars";
        // The delay settings go to the StarEffect component, which the star effect sample must
        // carry.
        StarEffect effect = starEffect.GetComponent<StarEffect>();
        effect.delayTime = _delayTime;
        effect.delayMove = _delayMove;

        if (_starValue == 0)
        {
            return;
        }

        // Unlike CreateStarEffect, this label goes under starLabelParent at its origin. It shows
        // the value, e.g. "+3".
        starLabel = Instantiate(starLabelSample);
        starLabel.transform.parent = starLabelParent;
        starLabel.transform.localScale = new Vector3(1f, 1f);
        starLabel.transform.localPosition = Vector3.zero;
        starLabel.name = "StarLabel";
        starLabel.GetComponent<UILabel>().text = "+" + _starValue.ToString();
    }

    public void CreateNewHolder( int _kind, int _xPoint, int _yPoint)
    {
        bool created = false;
        GameObject newObject = null;
        ItemHolder newHolder = null;
        
        //position out of map
        if (_xPoint != Mathf.Clamp(_xPoint, 0, GlobalDefines.g_MapWidth - 1))
        {
            return;
        }
        if (_yPoint != Mathf.Clamp(_yPoint, 0, GlobalDefines.g_MapHeight))
        {
            return;
        }
        // A recycled holder keeps its old name, id and parent; only its activation, scale and
        // position are reset before Init.
        for (int i = 0; i < itemHolders.Count; ++i)
        {
            if (!itemHolders[i].gameObject.activeInHierarchy)
            {
                //recycle

                newObject = itemHolders[i].gameObject;
                newHolder = itemHolders[i];
                newObject.SetActive(true);
                newObject.transform.localScale = new Vector3(100f, 100f);
                // Grid cells map to local positions linearly: column 2 lands at g_BlockStartX + 2
                // * g_BlockTermX.
                newObject.transform.localPosition = new Vector3(GlobalDefines.g_BlockStartX + _xPoint * GlobalDefines.g_BlockTermX, GlobalDefines.g_BlockStartY + _yPoint * GlobalDefines.g_BlockTermY);
                created = true;
                break;
            }
        }
        if (!created)
        {
            newObject = Instantiate(holderSample);
            newObject.transform.parent = itemParent;
            newObject.transform.localScale = new Vector3(100f, 100f);
            newObject.transform.localPosition = new Vector3(GlobalDefines.g_BlockStartX + _xPoint * GlobalDefines.g_BlockTermX, GlobalDefines.g_BlockStartY + _yPoint * GlobalDefines.g_BlockTermY);
            newObject.name = "Item_" + itemHolders.Count;
            newHolder = newObject.GetComponent<ItemHolder>();
            // The id equals the holder's index in itemHolders, because Count is read before Add.
            newHolder.id = itemHolders.Count;
            itemHolders.Add(newHolder);
        }
        if (newHolder != null)
        {
            newHolder.Init(_kind, _xPoint, _yPoint);
        }
    }

    public void ClearUsedItem()
    {
        for(int i = 0; i < itemHolders.Count; ++i)
        {
            if (itemHolders[i].gameObject.activeInHierarchy && itemHolders[i].used)
            {
                //remove map
                Singleton<BlockManager>.Instance.BlockMapRemove(itemHolders[i]);

                itemHolders[i].gameObject.SetActive(false);
            }
        }
    }


    public void GameOver()
    {
        for(int i = 0; i < itemHolders.Count;++i)
        {
            // After this the list is empty, so the next CreateNewHolder that passes the bounds
            // check instantiates a new holder.
            Destroy(itemHolders[i].gameObject);
        }
        itemHolders.Clear();
    }
}
