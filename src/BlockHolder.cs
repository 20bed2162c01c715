using UnityEngine;
using System.Collections;

/// <summary>
/// A board cell that holds a block: keeps its HP, kind and doub flag, moves it down with the rows
/// and serves its destruction. The block's look comes from BlockManager.blockSamples[kind].
/// </summary>
public class BlockHolder : MapHolder
{
    public int HP;
    public int maxHP;
    public int kind;
    public int subValue;
    public bool doub;
    public Block block;
    public int BlockColorIndex;
    public TextMesh hpLabel;

    /// <summary>
    /// Makes the block of the given kind under this holder. Triangle kinds take their sprite from
    /// BlockManager.triSprite.
    /// </summary>
    public void Init(int _kind, int _hp, bool _doub, int _mapX, int _mapY)
    {
        kind = _kind;
        doub = _doub;
        HP = _hp;
        maxHP = _hp;
        mapX = _mapX;
        mapY = _mapY;

        GameObject g = Instantiate(Singleton<BlockManager>.Instance.blockSamples[_kind]);
        g.transform.parent = transform;
        g.transform.localPosition = Vector3.zero;
        g.transform.localScale = Vector3.one;
        g.name = "Block";
        g.SetActive(true);
        block = g.GetComponent<Block>();
        block.Init(this);

        int tri = _kind - (int)GlobalDefines.g_BlockKind.TRI_1;
        if (tri >= 0 && tri < 4) block.ownSprite.sprite = Singleton<BlockManager>.Instance.triSprite[tri];
        AddHP(0);
    }

    /// <summary>True for a block that can be broken (an unbreakable one is not counted).</summary>
    public bool Breakable
    {
        get { return !(block is UnBreakableBlock); }
    }

    /// <summary>
    /// Adds _value to HP (negative for damage); a rise above maxHP raises maxHP too.
    /// </summary>
    public void AddHP(int _value)
    {
        HP += _value;
        if (HP > maxHP) maxHP = HP;
        hpLabel.text = HP > 0 ? HP.ToString() : string.Empty;
        block.AlphaLayerApper();
    }

    /// <summary>
    /// Takes the block off the board with the score effect and, in a stage, clears the stage when
    /// it was the last one.
    /// </summary>
    public void BoomServe(int _score)
    {
        BlockManager manager = Singleton<BlockManager>.Instance;
        GameObject boom = Instantiate(manager.boomSample);
        boom.transform.parent = transform.parent;
        boom.transform.localPosition = transform.localPosition;
        boom.transform.localScale = Vector3.one;
        boom.name = "Boom";
        boom.SetActive(true);
        boom.GetComponent<boomDestroy>().Init(_score);
        manager.RemoveHolder(this);
        manager.ScoreRefresh();
        manager.StageClearCheck();
    }

    protected override void BeforeWave(int _mapX, int _mapY)
    {
        block.BeforeWave(mapX, mapY);
    }

    protected override void OverTrigger()
    {
        Singleton<BlockManager>.Instance.OverLine(this);
    }

    protected override void MoveVisualize()
    {
        if (!gameObject.activeInHierarchy) return;
        StartCoroutine(SmoothMoveRoutine());
    }

    IEnumerator SmoothMoveRoutine()
    {
        Vector3 goal = BlockManager.CellPosition(mapX, mapY);
        Vector3 direct = goal - transform.localPosition;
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
}
