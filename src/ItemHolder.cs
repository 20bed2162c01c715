/*
 * Grid holder for one field item. Init instantiates the FieldItemManager sample for the given
 * kind, parents it here, links it back to this holder and records the cell. MapHolder.MovePos then
 * calls MoveVisualize to glide the holder to its new cell, and calls OverTrigger to hide the
 * holder once it reaches the end line.
 */
using UnityEngine;
using System.Collections;

public class ItemHolder : MapHolder {
	[System.NonSerialized]
	public FieldItem Item = null;
	[System.NonSerialized]
	public int id;
	[System.NonSerialized]
	public bool used = false;
	[System.NonSerialized]
	public int kind;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Ends any glide in progress; the holder stays wherever it was.
	/// </summary>
	void OnDisable () {
		StopAllCoroutines ();
	}

	#region MapHolder 구현부
	protected override void OverTrigger()
	{
		gameObject.SetActive(false);
	}
	protected override void MoveVisualize()
	{
        // An inactive object cannot run coroutines, so it skips the glide, and moving stays true.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        StartCoroutine(SmoothMoveRoutine());
	}

    IEnumerator SmoothMoveRoutine()
    {
        // Cell (2, 3) maps to local position (g_BlockStartX + 2 × g_BlockTermX, g_BlockStartY + 3
        // × g_BlockTermY).
        Vector3 goal = new Vector3(GlobalDefines.g_BlockStartX + mapX * GlobalDefines.g_BlockTermX,
                                   GlobalDefines.g_BlockStartY + mapY * GlobalDefines.g_BlockTermY);

        Vector3 direct = goal - transform.localPosition;

        // The speed is distance divided by g_WaveTime, so every glide lasts about g_WaveTime
        // however far it goes. The final assignment removes any per-frame overshoot or shortfall.
        float waveSpeed = direct.magnitude / GlobalDefines.g_WaveTime;
        float rollTime = GlobalDefines.g_WaveTime;

        while (rollTime > 0f)
        {
            transform.localPosition += direct.normalized * Time.deltaTime * waveSpeed;

            rollTime -= Time.deltaTime;

            yield return null;
        }
        transform.localPosition = goal;
        moving = false;
    }

    #endregion
    /// <summary>
    /// Any previous item is destroyed first, so re-initialising a holder replaces its item. _kind
    /// must be a valid index into Samples.
    /// </summary>
    public void Init(int _kind, int _mapX, int _mapY) {
		if (Item != null) {
			Destroy(Item.gameObject);
		}

		transform.localEulerAngles = Vector3.zero;

		GameObject tItem = Instantiate(Singleton<FieldItemManager>.Instance.Samples[_kind]);
		tItem.transform.parent = this.transform;
		tItem.transform.localScale = Vector3.one;
		tItem.transform.localEulerAngles = Vector3.zero;
		tItem.transform.localPosition = Vector3.zero;
		tItem.name = "Item_"+id;

		Item = tItem.GetComponent<FieldItem>();
		Item.holder = this;

		mapX = _mapX;
		mapY = _mapY;

		kind = _kind;
		
		// used is cleared so the new item acts on its first hit.
		used = false;

		holderKind = (int)GlobalDefines.g_HolderKind.ITEM;
	}
}
