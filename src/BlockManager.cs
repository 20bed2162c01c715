using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The board: which holder stands in each cell (blockMap), the rows that come down each turn, the
/// blocks' damage, beams and bombs, the stage clear and the board part of a saved game. It has no
/// scene links of its own; BlockSupport copies them in.
/// </summary>
public class BlockManager : Singleton<BlockManager>
{
    public enum GameMode
    {
        CLASSIC,
        STAGE,
        PVP
    }

    public GameMode NowMode = GameMode.CLASSIC;
    public TableData_Map nowMap;
    public int Turn = 1;
    /// <summary>Rows 0 to g_EndLine: a holder that moves onto the end line still has a cell.</summary>
    public MapHolder[,] blockMap = new MapHolder[GlobalDefines.g_MapWidth, GlobalDefines.g_EndLine + 1];
    /// <summary>The breakable blocks left (counted down by Block in a stage).</summary>
    public int blockCount;
    public bool gameCleared;
    public bool itemAvaliable;
    public int SavedColorIndex;
    public GameObject AdderTweenMarkObject;

    // Copied in by BlockSupport.
    public GameObject clearInfoObject;
    public GameObject stageInfoObject;
    public GameObject waveInfoObject;
    public GameObject holderSample;
    public GameObject adderSample;
    public GameObject beamSample;
    public GameObject beamoxSample;
    public GameObject bellSample;
    public GameObject boomSample;
    public GameObject ExplosionSample;
    public GameObject beamExSample;
    public GameObject beamExBoxSample;
    public GameObject[] blockSamples;
    public Color[] stepColor;
    public Sprite[] triSprite;
    public AudioClip[] blockBells;
    public UILabel scoreText;
    public int startStage;
    public GameObject clearStagePopup;
    public GameObject clearEffect;
    public GameObject nuRecordEffect;
    public Transform blockParent;

    public List<BlockHolder> blockHolders = new List<BlockHolder>();
    public List<BallAdder> adders = new List<BallAdder>();
    /// <summary>Set when a breakable block moved onto the end line.</summary>
    bool overLine;
    /// <summary>Stars and stage money of the last stage clear, for StageClearUI.</summary>
    public int lastStars;
    public int lastMoney;
    /// <summary>Rows cleared from the bottom when the player goes on after a game over.</summary>
    public static readonly int ContinueClearRows = 4;

    UserData lastData;
    UserData undoData;

    public static Vector3 CellPosition(int _x, int _y)
    {
        return new Vector3(GlobalDefines.g_BlockStartX + _x * GlobalDefines.g_BlockTermX,
            GlobalDefines.g_BlockStartY + _y * GlobalDefines.g_BlockTermY);
    }

    #region board
    /// <summary>Drops the references of a board whose scene is gone.</summary>
    public void ForgetBoard()
    {
        blockHolders.Clear();
        adders.Clear();
        System.Array.Clear(blockMap, 0, blockMap.Length);
        Singleton<FieldItemManager>.Instance.GameStart();
    }

    /// <summary>Takes every block, adder and field item off the board.</summary>
    public void ClearBoard()
    {
        foreach (BlockHolder h in blockHolders) Destroy(h.gameObject);
        foreach (BallAdder a in adders) Destroy(a.gameObject);
        Singleton<FieldItemManager>.Instance.GameOver();
        ForgetBoard();
        overLine = false;
        gameCleared = false;
        blockCount = 0;
    }

    /// <summary>A copy of _sample under blockParent at _localPosition, in the cells' scale.</summary>
    GameObject Place(GameObject _sample, Vector3 _localPosition)
    {
        GameObject g = Instantiate(_sample);
        g.transform.parent = blockParent;
        g.transform.localPosition = _localPosition;
        g.transform.localScale = new Vector3(GlobalDefines.g_BlockScaleX, GlobalDefines.g_BlockScaleY, 1);
        g.SetActive(true);
        return g;
    }

    public BlockHolder MakeBlock(int _kind, int _hp, bool _doub, int _x, int _y)
    {
        GameObject g = Place(holderSample, CellPosition(_x, _y));
        g.name = "Block_" + blockHolders.Count;
        BlockHolder h = g.GetComponent<BlockHolder>();
        h.Init(_kind, _hp, _doub, _x, _y);
        blockMap[_x, _y] = h;
        blockHolders.Add(h);
        return h;
    }

    void MakeAdder(int _x, int _y)
    {
        GameObject g = Place(adderSample, CellPosition(_x, _y));
        g.name = "BallAdder_" + adders.Count;
        BallAdder a = g.GetComponent<BallAdder>();
        a.mapX = _x;
        a.mapY = _y;
        blockMap[_x, _y] = a;
        adders.Add(a);
    }

    void MakeItem(int _kind, int _x, int _y)
    {
        FieldItemManager items = Singleton<FieldItemManager>.Instance;
        items.CreateNewHolder(_kind, _x, _y);
        foreach (ItemHolder i in items.itemHolders)
        {
            if (i.gameObject.activeInHierarchy && i.mapX == _x && i.mapY == _y) blockMap[_x, _y] = i;
        }
    }

    /// <summary>Classic's new top row (row 0): blocks with HP from the turn, some doub, one ball
    /// adder and, by g_FieldItemChance, one field item; then every row comes down one.</summary>
    public void NewRow()
    {
        List<int> free = new List<int>();
        for (int x = 0; x < GlobalDefines.g_MapWidth; ++x) free.Insert(Random.Range(0, free.Count + 1), x);

        List<BlockHolder> row = new List<BlockHolder>();
        int count = Random.Range(2, 7);
        for (int i = 0; i < count; ++i)
        {
            int kind = (int)GlobalDefines.g_BlockKind.TETRA;
            int roll = Random.Range(0, 100);
            if (Turn >= 10 && roll < 8) kind = Random.Range((int)GlobalDefines.g_BlockKind.TRI_1, (int)GlobalDefines.g_BlockKind.TRI_4 + 1);
            else if (Turn >= 15 && roll < 12) kind = Random.Range((int)GlobalDefines.g_BlockKind.BOMB_X, (int)GlobalDefines.g_BlockKind.BOMB_BOX + 1);
            else if (Turn >= 20 && roll < 16) kind = Random.Range((int)GlobalDefines.g_BlockKind.HIDE, (int)GlobalDefines.g_BlockKind.TOOTH + 1);
            bool doub = kind == (int)GlobalDefines.g_BlockKind.TETRA && Random.Range(0, 100) < 10;
            row.Add(MakeBlock(kind, doub ? Turn * 2 : Turn, doub, free[0], 0));
            free.RemoveAt(0);
        }
        MakeAdder(free[0], 0);
        free.RemoveAt(0);
        if (Random.Range(0f, 100f) < GlobalDefines.g_FieldItemChance)
        {
            MakeItem(Random.Range(1, Singleton<FieldItemManager>.Instance.Samples.Count), free[0], 0);
        }
        Wave();
        BlockColorSetter.SetColor(row);
    }

    /// <summary>
    /// Places a stage or PVP map (see the README for how each field is read) and counts its
    /// breakable blocks.
    /// </summary>
    public void BuildMap(TableData_Map _map)
    {
        List<int> kinds = Counts(_map.blockTypeList);
        List<int> items = Counts(_map.itemTypeList);
        int b = 0;
        int it = 0;
        int rows = Mathf.Max(Length(_map.blockConstell), Mathf.Max(Length(_map.itemConstell), Length(_map.herockConstell)));
        for (int r = 0; r < rows && _map.startLine + r < GlobalDefines.g_EndLine; ++r)
        {
            int y = _map.startLine + r;
            for (int c = 0; c < GlobalDefines.g_MapWidth; ++c)
            {
                int x = _map.reverseBowl ? GlobalDefines.g_MapWidth - 1 - c : c;
                if (Bit(_map.blockConstell, r, c))
                {
                    int kind = b < kinds.Count ? kinds[b] : 0;
                    b++;
                    int hp = Length(_map.blockLifePagoda) == 0 ? 1
                        : _map.blockLifePagoda[Mathf.Min(r, _map.blockLifePagoda.Length - 1)];
                    bool doub = kind == (int)GlobalDefines.g_BlockKind.UNBREAKABLE + 1;
                    MakeBlock(doub ? 0 : kind, doub ? hp * 2 : hp, doub, x, y);
                }
                else if (Bit(_map.herockConstell, r, c))
                {
                    MakeAdder(x, y);
                }
                else if (Bit(_map.itemConstell, r, c))
                {
                    MakeItem(it < items.Count ? items[it] : (int)GlobalDefines.g_FieldItem.BEAM_X, x, y);
                    it++;
                }
            }
        }
        CountBlocks();
        BlockColorSetter.SetColor(blockHolders);
    }

    static List<int> Counts(int[] _counts)
    {
        List<int> list = new List<int>();
        if (_counts == null) return list;
        for (int k = 0; k < _counts.Length; ++k)
            for (int n = 0; n < _counts[k]; ++n) list.Add(k);
        return list;
    }

    static int Length(int[] _list) { return _list == null ? 0 : _list.Length; }

    static bool Bit(int[] _rows, int _r, int _c)
    {
        return _r < Length(_rows) && ((_rows[_r] >> _c) & 1) == 1;
    }

    public void CountBlocks()
    {
        blockCount = 0;
        foreach (BlockHolder h in blockHolders) if (h.Breakable) blockCount++;
    }

    public void BlockMapRemove(MapHolder _holder)
    {
        if (_holder.mapX < 0 || _holder.mapX >= GlobalDefines.g_MapWidth || _holder.mapY < 0 || _holder.mapY > GlobalDefines.g_EndLine) return;
        if (blockMap[_holder.mapX, _holder.mapY] == _holder) blockMap[_holder.mapX, _holder.mapY] = null;
    }

    public void RemoveHolder(BlockHolder _holder)
    {
        BlockMapRemove(_holder);
        blockHolders.Remove(_holder);
        _holder.gameObject.SetActive(false);
        Destroy(_holder.gameObject);
    }

    /// <summary>Called by a block that moved onto the end line: a breakable one ends the game, an
    /// unbreakable one is taken away.</summary>
    public void OverLine(BlockHolder _holder)
    {
        if (_holder.Breakable) overLine = true;
        else RemoveHolder(_holder);
    }

    /// <summary>Every holder moves down one row (the lowest first); holders gone from the board are
    /// taken out of blockMap.</summary>
    public void Wave()
    {
        List<MapHolder> all = new List<MapHolder>(blockHolders);
        foreach (BallAdder a in adders) all.Add(a);
        all.Sort((p, q) => q.mapY.CompareTo(p.mapY));
        foreach (MapHolder h in all) h.MovePos(0, 1);
        Singleton<FieldItemManager>.Instance.WaveItems(0, 1);
        Purge();
    }

    void Purge()
    {
        for (int x = 0; x < GlobalDefines.g_MapWidth; ++x)
            for (int y = 0; y <= GlobalDefines.g_EndLine; ++y)
            {
                MapHolder h = blockMap[x, y];
                if (h == null) continue;
                BlockHolder b = h as BlockHolder;
                if (!h.gameObject.activeInHierarchy || (b != null && !blockHolders.Contains(b)) || (y == GlobalDefines.g_EndLine && b == null))
                    blockMap[x, y] = null;
            }
        for (int i = adders.Count - 1; i >= 0; --i)
        {
            if (!adders[i].gameObject.activeSelf)
            {
                Destroy(adders[i].gameObject);
                adders.RemoveAt(i);
            }
        }
    }

    /// <summary>The board part of a turn's end: used items go, the turn rises, the rows come down
    /// (with a new top row in classic). True when a block reached the end line.</summary>
    public bool NextTurn()
    {
        Singleton<FieldItemManager>.Instance.ClearUsedItem();
        Purge();
        Turn++;
        if (NowMode == GameMode.CLASSIC) NewRow();
        else if (NowMode == GameMode.STAGE) Wave();
        RefreshInfo();
        return overLine;
    }

    /// <summary>Going on after a game over: the rows nearest the end line are cleared.</summary>
    public void ClearBottomRows()
    {
        int start = GlobalDefines.g_EndLine - ContinueClearRows + 1;
        for (int i = blockHolders.Count - 1; i >= 0; --i)
        {
            if (blockHolders[i].mapY >= start) RemoveHolder(blockHolders[i]);
        }
        foreach (BallAdder a in adders)
        {
            if (a.mapY >= start) a.gameObject.SetActive(false);
        }
        Singleton<FieldItemManager>.Instance.BreakHorizonLine(start, GlobalDefines.g_EndLine);
        Purge();
        overLine = false;
        if (NowMode == GameMode.STAGE) CountBlocks();
        RefreshInfo();
        StageClearCheck();
    }

    public bool DangerousCheck(int _line)
    {
        foreach (BlockHolder h in blockHolders)
        {
            if (h.Breakable && h.mapY >= GlobalDefines.g_EndLine - _line) return true;
        }
        return false;
    }
    #endregion

    #region damage
    public void RingBell(int _index)
    {
        if (!STD.I.OPTION_FX) return;
        AudioSource source = bellSample.GetComponent<AudioSource>();
        source.clip = blockBells[_index];
        source.Play();
    }

    /// <summary>
    /// A beam item's strike: _kind is the item's g_FieldItem (BEAM_X its row, BEAM_Y its column,
    /// BEAM_CROSS both, BEAM_BOX the 3x3 around it); each block there takes _power.
    /// </summary>
    public void EraseLine(int _kind, int _x, int _y, int _power)
    {
        bool row = _kind == (int)GlobalDefines.g_FieldItem.BEAM_X || _kind == (int)GlobalDefines.g_FieldItem.BEAM_CROSS;
        bool column = _kind == (int)GlobalDefines.g_FieldItem.BEAM_Y || _kind == (int)GlobalDefines.g_FieldItem.BEAM_CROSS;
        bool box = _kind == (int)GlobalDefines.g_FieldItem.BEAM_BOX;

        if (row) Effect(beamSample, CellPosition(GlobalDefines.g_MapHalfWidth - 1, _y), 0);
        if (column) Effect(beamSample, CellPosition(_x, GlobalDefines.g_MapHeight / 2), 90);
        if (box) Effect(beamoxSample, CellPosition(_x, _y), 0);

        foreach (BlockHolder h in Area(_x, _y, row, column, box))
        {
            if (h.HP <= 0 || !blockHolders.Contains(h)) continue;
            Effect(box ? beamExBoxSample : beamExSample, h.transform.localPosition, 0);
            h.block.CollapseSelf(_power * h.block.iron);
        }
    }

    /// <summary>A bomb's blast (its kind says where): every breakable block there is broken.</summary>
    public void Explode(BlockHolder _bomb)
    {
        GlobalDefines.g_BlockKind kind = (GlobalDefines.g_BlockKind)_bomb.kind;
        bool row = kind == GlobalDefines.g_BlockKind.BOMB_X || kind == GlobalDefines.g_BlockKind.BOMB_CROSS;
        bool column = kind == GlobalDefines.g_BlockKind.BOMB_Y || kind == GlobalDefines.g_BlockKind.BOMB_CROSS;
        bool box = kind == GlobalDefines.g_BlockKind.BOMB_BOX;
        Effect(ExplosionSample, _bomb.transform.localPosition, 0);

        foreach (BlockHolder h in Area(_bomb.mapX, _bomb.mapY, row, column, box))
        {
            if (h == _bomb || h.HP <= 0 || !blockHolders.Contains(h)) continue;
            h.block.CollapseSelf(h.HP * h.block.iron);
        }
    }

    List<BlockHolder> Area(int _x, int _y, bool _row, bool _column, bool _box)
    {
        List<BlockHolder> list = new List<BlockHolder>();
        foreach (BlockHolder h in blockHolders)
        {
            if ((_row && h.mapY == _y) || (_column && h.mapX == _x)
                || (_box && Mathf.Abs(h.mapX - _x) <= 1 && Mathf.Abs(h.mapY - _y) <= 1))
                list.Add(h);
        }
        return list;
    }

    void Effect(GameObject _sample, Vector3 _localPosition, float _angle)
    {
        GameObject g = Place(_sample, _localPosition);
        g.transform.localEulerAngles = new Vector3(0, 0, _angle);
        if (g.GetComponent<BombExplosionEffect>() == null) StartCoroutine(DestroyLater(g, GlobalDefines.g_BeamSpeed / 10f));
    }

    System.Collections.IEnumerator DestroyLater(GameObject _object, float _time)
    {
        yield return new WaitForSeconds(_time);
        if (_object != null) Destroy(_object);
    }

    /// <summary>1: every block is broken (unbreakable ones are taken away); below 1: every
    /// breakable block loses that share of its HP, keeping at least 1.</summary>
    public void BreakBlockAll(float _rate)
    {
        foreach (BlockHolder h in new List<BlockHolder>(blockHolders))
        {
            if (!blockHolders.Contains(h) || h.HP <= 0) continue;
            if (!h.Breakable)
            {
                if (_rate >= 1f) RemoveHolder(h);
            }
            else if (_rate >= 1f)
            {
                h.block.CollapseSelf(h.HP);
            }
            else
            {
                int hp = Mathf.Max(1, Mathf.CeilToInt(h.HP * (1f - _rate)));
                h.AddHP(hp - h.HP);
            }
        }
        RefreshInfo();
        SaveNow();
    }

    /// <summary>True when no breakable block has more than 1 HP (halving would change nothing).</summary>
    public bool AllBlockHpCheckAs1()
    {
        foreach (BlockHolder h in blockHolders)
        {
            if (h.Breakable && h.HP > 1) return false;
        }
        return true;
    }

    public void ScoreRefresh()
    {
        scoreText.text = Singleton<PlayerManager>.Instance.classicScore.ToString();
        RefreshInfo();
    }

    /// <summary>The HUD's info objects: the turn in classic, the stage and the blocks left in a stage.</summary>
    void RefreshInfo()
    {
        SetInfo(waveInfoObject, NowMode == GameMode.CLASSIC, "Turn " + Turn);
        SetInfo(stageInfoObject, NowMode == GameMode.STAGE, nowMap == null ? string.Empty : "Stage " + (nowMap.index + 1));
        SetInfo(clearInfoObject, NowMode == GameMode.STAGE, "Blocks " + blockCount);
    }

    static void SetInfo(GameObject _info, bool _on, string _text)
    {
        _info.SetActive(_on);
        _info.transform.GetChild(0).GetComponent<UILabel>().text = _text;
    }
    #endregion

    #region game end
    /// <summary>The game is over: in classic and stage the continue screen opens.</summary>
    public void GameOver()
    {
        itemAvaliable = false;
        BallManager balls = Singleton<BallManager>.Instance;
        balls.GameState = (int)GlobalDefines.g_GameState.OVER;
        if (NowMode != GameMode.PVP) balls.continuePopup.SetActive(true);
    }

    public void StageClearCheck()
    {
        if (NowMode == GameMode.STAGE && !gameCleared && blockCount <= 0 && nowMap != null) StageClear();
    }

    /// <summary>
    /// Stars: 3 when cleared within half of the turns the map gives before its lowest row reaches
    /// the end line (g_EndLine - endLine), 2 within those turns, 1 after that (after a continue).
    /// </summary>
    public static int StarsFor(TableData_Map _map, int _turn)
    {
        int turns = Mathf.Max(1, GlobalDefines.g_EndLine - _map.endLine);
        if (_turn <= Mathf.CeilToInt(turns / 2f)) return 3;
        if (_turn <= turns) return 2;
        return 1;
    }

    /// <summary>The stage is cleared: stars and stage money are recorded, the map's mark moves on
    /// and the clear popup opens.</summary>
    public void StageClear()
    {
        gameCleared = true;
        itemAvaliable = false;
        PlayerManager player = Singleton<PlayerManager>.Instance;
        int index = nowMap.index;
        lastStars = StarsFor(nowMap, Turn);
        while (player.ClearStar.Count <= index) player.ClearStar.Add(0);
        int old = player.ClearStar[index];
        lastMoney = GlobalDefines.StageClearBase * Mathf.Max(0, lastStars - old);
        if (lastStars > old) player.ClearStar[index] = lastStars;
        player.stageMoney += lastMoney;
        if (player.stageMark <= index)
        {
            player.stageMark = Mathf.Min(index + 1, Singleton<MapDataManager>.Instance.data.Count - 1);
            LastUnClearedStageFlag.PlayAnimation = true;
        }
        Singleton<BallManager>.Instance.ReturnAllBall(true);
        Singleton<BallManager>.Instance.GameState = (int)GlobalDefines.g_GameState.POPUP;
        clearEffect.SetActive(true);
        clearStagePopup.SetActive(true);
        clearStagePopup.GetComponent<StageClearUI>().Init(true, true);
    }
    #endregion

    #region save
    public void SaveUserdata(ref UserData _data)
    {
        int size = GlobalDefines.g_MapWidth * (GlobalDefines.g_EndLine + 1);
        _data.BlockHpArray = new int[size];
        _data.BlockMaxHpArray = new int[size];
        _data.ObjectTypeArray = new int[size];
        _data.TypeDetailArray = new int[size];
        _data.turn = Turn;
        _data.colorIndex = SavedColorIndex;
        for (int x = 0; x < GlobalDefines.g_MapWidth; ++x)
            for (int y = 0; y <= GlobalDefines.g_EndLine; ++y)
            {
                MapHolder h = blockMap[x, y];
                int i = x + y * GlobalDefines.g_MapWidth;
                if (h == null || !h.gameObject.activeInHierarchy) continue;
                if (h is BlockHolder b)
                {
                    _data.ObjectTypeArray[i] = 1;
                    _data.BlockHpArray[i] = b.HP;
                    _data.BlockMaxHpArray[i] = b.maxHP;
                    _data.TypeDetailArray[i] = b.kind + (b.doub ? 100 : 0);
                }
                else if (h is ItemHolder item)
                {
                    if (item.used) continue;
                    _data.ObjectTypeArray[i] = 2;
                    _data.TypeDetailArray[i] = item.kind;
                }
                else if (h is BallAdder)
                {
                    _data.ObjectTypeArray[i] = 3;
                }
            }
    }

    /// <summary>Builds the board of a saved game (DataManager leaves this one to its caller).</summary>
    public void LoadUserdata(UserData _data)
    {
        ClearBoard();
        Turn = _data.turn;
        SavedColorIndex = _data.colorIndex;
        for (int i = 0; i < _data.ObjectTypeArray.Length; ++i)
        {
            int x = i % GlobalDefines.g_MapWidth;
            int y = i / GlobalDefines.g_MapWidth;
            switch (_data.ObjectTypeArray[i])
            {
                case 1:
                    int detail = _data.TypeDetailArray[i];
                    BlockHolder b = MakeBlock(detail % 100, _data.BlockHpArray[i], detail >= 100, x, y);
                    if (_data.BlockMaxHpArray[i] > b.maxHP) b.maxHP = _data.BlockMaxHpArray[i];
                    b.AddHP(0);
                    break;
                case 2:
                    MakeItem(_data.TypeDetailArray[i], x, y);
                    break;
                case 3:
                    MakeAdder(x, y);
                    break;
            }
        }
        CountBlocks();
        BlockColorSetter.CurrentColorIndex = SavedColorIndex;
        BlockColorSetter.SetColor(blockHolders);
        RefreshInfo();
    }

    /// <summary>A copy of the game as it is now (balls, board, player part) becomes the start of
    /// the next shot; the one before it is what UndoAction brings back.</summary>
    public void KeepTurnStart(bool _newGame)
    {
        undoData = _newGame ? null : lastData;
        lastData = new UserData();
        Singleton<BallManager>.Instance.SaveUserdata(ref lastData);
        SaveUserdata(ref lastData);
        Singleton<PlayerManager>.Instance.SaveUserdata(ref lastData);
    }

    /// <summary>Saves the game in progress of the mode (PVP keeps none).</summary>
    public void SaveNow()
    {
        if (NowMode != GameMode.PVP && !gameCleared) Singleton<DataManager>.Instance.Save_userdata(NowMode);
    }

    /// <summary>The board, balls and score as they were before the last shot.</summary>
    public void UndoAction()
    {
        UserData d = undoData != null ? undoData : lastData;
        Singleton<BallManager>.Instance.LoadUserdata(d);
        Singleton<PlayerManager>.Instance.LoadUserdata(d);
        LoadUserdata(d);
        Singleton<BallManager>.Instance.ResetBalls();
        ScoreRefresh();
        lastData = d;
        undoData = null;
        SaveNow();
    }
    #endregion
}
