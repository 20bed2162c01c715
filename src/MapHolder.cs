/*
 * Base class for objects that occupy a cell in BlockManager's blockMap. MovePos adds the given
 * step plus any pending wave offset and clamps x to the map width. It moves y down one row at a
 * time up to g_EndLine, calling OverTrigger when that line is reached. It then stores the holder
 * at its new cell, sets moving and calls MoveVisualize. Subclasses supply BeforeWave, OverTrigger
 * and MoveVisualize.
 */
using UnityEngine;

public class MapHolder : MonoBehaviour {
	public int mapX;
	public int mapY;

	[System.NonSerialized]
	public int waveX = 0;
	[System.NonSerialized]
	public int waveY = 0;
    [System.NonSerialized]
    public bool moving = false;

    public bool fakeHolder = false;

    public int holderKind = 0;

    public void MovePos(int _xPos, int _yPos) {
        if (fakeHolder || !gameObject.activeInHierarchy)
            return;

        // A new move interrupts a running glide; StopAllCoroutines stops every coroutine on this
        // component.
        if (moving)
        {
            StopAllCoroutines();
            moving = false;
        }

        BeforeWave (_xPos, _yPos);

        Singleton<BlockManager>.Instance.BlockMapRemove(this);

        mapX += _xPos + waveX;
        mapX = Mathf.Clamp(mapX, 0, GlobalDefines.g_MapWidth - 1);

        int tMoveY = _yPos + waveY;

        // Example with g_EndLine 7, mapY 5 and a step of 3: rows go to 6, then 7 (OverTrigger
        // fires), then the next pass returns. The holder is then not written back into blockMap.
        if (tMoveY > 0)
        {
            for (int i = 0; i < tMoveY; ++i)
            {
                if (mapY >= GlobalDefines.g_EndLine)
                {
                    waveX = 0;
                    waveY = 0;
                    return;
                }

                mapY += 1;

                if (mapY >= GlobalDefines.g_EndLine) OverTrigger();
            }
        }
        else
        {
            mapY += _yPos + waveY;
        }

        // Upward or zero moves take the else branch and are only bounded by this clamp.
        mapY = Mathf.Clamp(mapY, 0, GlobalDefines.g_EndLine);

        waveX = 0;
        waveY = 0;

        Singleton<BlockManager>.Instance.blockMap[mapX, mapY] = this;

        moving = true;

        MoveVisualize();
	}

	protected virtual void BeforeWave(int _mapX, int _mapY) { }
	protected virtual void OverTrigger() { }
	protected virtual void MoveVisualize() { }
}
