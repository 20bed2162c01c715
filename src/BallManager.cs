using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The balls of the game scene, and the turn they make: aiming with a press and drag, the shot,
/// the balls coming back to the next launch point, and the turn's end. Its object is the ball
/// parent: local y = 0 is the floor line, local units are NGUI pixels.
/// </summary>
public class BallManager : Singleton<BallManager>
{
    /// <summary>World units per second for each unit of g_BallSpeed (the parent scales 0.01).</summary>
    public static readonly float SpeedScale = 0.02f;

    public int GameState = (int)GlobalDefines.g_GameState.STOP;
    public BallShootType ShootType = BallShootType.NORMAL;
    public bool shootFreeze;
    public int ballCountInField;
    public int ballIngre;
    public int ballCount = 1;
    public float BallStartX;
    public TableData_Ball nowBall;
    public float nowAngle;
    public float ballSize = GlobalDefines.g_BallBaseSize;
    public bool saveMultiplied;

    /// <summary>A prefab for each Ball.g_BallKind.</summary>
    public GameObject[] ballSamples;
    public Transform launchPoint;
    public ArrowLiner arrowLiner;
    public GameObject continuePopup;
    public GameObject itemPanel;
    public GameObject adderTweenMark;
    public UILabel ballCountLabel;

    public List<Ball> balls = new List<Ball>();
    public List<Ball> copies = new List<Ball>();

    bool[] multiplyUsedByMode = new bool[3];
    Vector3 pressPosition;
    Vector3 anchorPosition;
    float anchorTimer;
    Coroutine shootRoutine;
    bool shooting;
    bool firstDown;
    int shotCount;
    int downCount;
    float nextStartX;

    public bool multiplyUsed
    {
        get { return GetMultiplyUsed(Singleton<BlockManager>.Instance.NowMode); }
        set { SetMultiplyUsed(Singleton<BlockManager>.Instance.NowMode, value); }
    }

    public bool GetMultiplyUsed(BlockManager.GameMode _mode) { return multiplyUsedByMode[(int)_mode]; }

    public void SetMultiplyUsed(BlockManager.GameMode _mode, bool _used) { multiplyUsedByMode[(int)_mode] = _used; }

    #region aim and shoot
    void Update()
    {
        // PVP: only a started duel whose player still has balls (PVP_UserInfo.turnEnd) takes a shot.
        bool pvpHold = Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.PVP
            && !(Singleton<PVP_System>.Instance.GameStarted && !Singleton<PVP_System>.Instance.user1.turnEnd);
        if (GameState == (int)GlobalDefines.g_GameState.WAIT && Input.GetMouseButtonDown(0) && !pvpHold)
        {
            pressPosition = Input.mousePosition;
            anchorPosition = pressPosition;
            anchorTimer = 0;
            GameState = (int)GlobalDefines.g_GameState.DRAG;
        }

        if (GameState == (int)GlobalDefines.g_GameState.DRAG) Aim();

        if (shooting)
        {
            bool freeze = GameState == (int)GlobalDefines.g_GameState.POPUP;
            if (freeze != shootFreeze)
            {
                shootFreeze = freeze;
                foreach (Ball b in RunningBalls()) { if (freeze) b.Freeze(); else b.UnFreeze(); }
            }
            foreach (Ball b in RunningBalls())
            {
                // A ball that stopped, or slipped under the floor, is taken back.
                if (b.stoped || b.transform.localPosition.y < -40f) SkipBall(b);
            }
        }
        if (ballCountLabel != null) ballCountLabel.text = "x" + (shooting ? ballCount - shotCount : ballCount);
    }

    void Aim()
    {
        Vector3 drag = Input.mousePosition - pressPosition;
        Vector2 shot = -new Vector2(drag.x, drag.y);
        bool valid = shot.magnitude > GlobalDefines.g_AnchorFinger
            && Mathf.Atan2(shot.y, Mathf.Abs(shot.x)) * Mathf.Rad2Deg >= GlobalDefines.g_AngleLimit;

        if (valid)
        {
            nowAngle = Mathf.Atan2(-shot.x, shot.y) * Mathf.Rad2Deg;
            arrowLiner.gameObject.SetActive(true);
            arrowLiner.transform.localPosition = new Vector3(BallStartX, 0);
            arrowLiner.transform.localEulerAngles = new Vector3(0, 0, nowAngle);
            arrowLiner.MakeLine(new Vector2(drag.x, drag.y).normalized);
            // A finger held still for g_AnchorLockTime anchors the line.
            if ((Input.mousePosition - anchorPosition).magnitude > GlobalDefines.g_AnchorFinger)
            {
                anchorPosition = Input.mousePosition;
                anchorTimer = 0;
            }
            else if ((anchorTimer += Time.deltaTime) >= GlobalDefines.g_AnchorLockTime)
            {
                arrowLiner.AnchorLine();
            }
        }
        else
        {
            arrowLiner.gameObject.SetActive(false);
        }

        if (Input.GetMouseButtonUp(0))
        {
            arrowLiner.gameObject.SetActive(false);
            if (valid) Shoot(shot.normalized);
            else GameState = (int)GlobalDefines.g_GameState.WAIT;
        }
    }

    float Speed()
    {
        return GlobalDefines.g_BallSpeed * SpeedScale * (ShootType == BallShootType.ACCEL ? 2f : 1f);
    }

    void Shoot(Vector2 _direction)
    {
        Singleton<BlockManager>.Instance.itemAvaliable = false;
        GameState = (int)GlobalDefines.g_GameState.SHOOT;
        shooting = true;
        firstDown = false;
        shotCount = 0;
        downCount = 0;
        nextStartX = BallStartX;
        shootRoutine = StartCoroutine(ShootRoutine(_direction));
    }

    IEnumerator ShootRoutine(Vector2 _direction)
    {
        for (int i = 0; i < balls.Count; ++i)
        {
            while (shootFreeze) yield return null;
            Ball b = balls[i];
            b.transform.localPosition = new Vector3(BallStartX, 0);
            b.Refresh();
            b.ownCollider.isTrigger = false;
            b.isRunning = true;
            b.stoped = false;
            b.stopTimer = 0;
            b.power = 1;
            b.isDivided = false;
            b.bounceState = Ball.BounceState.NONE;
            b.ownSprite.color = nowBall.prsColorMove;
            b.ownBody.velocity = _direction * Speed();
            shotCount++;
            ballCountInField++;
            yield return new WaitForSeconds(ShootType == BallShootType.ACCEL ? GlobalDefines.g_BallDelay / 2f : GlobalDefines.g_BallDelay);
        }
        shootRoutine = null;
        CheckTurnEnd();
    }

    List<Ball> RunningBalls()
    {
        List<Ball> list = new List<Ball>();
        foreach (Ball b in balls) if (b.isRunning) list.Add(b);
        foreach (Ball b in copies) if (b.isRunning) list.Add(b);
        return list;
    }

    public void AccelRunningBalls()
    {
        foreach (Ball b in RunningBalls()) b.ownBody.velocity *= 2f;
    }

    public void UnAccelRunningBalls()
    {
        foreach (Ball b in RunningBalls()) b.ownBody.velocity /= 2f;
    }
    #endregion

    #region balls back
    /// <summary>A ball reached the floor: the first sets the next launch point, the others roll to it.</summary>
    public void DownTrigger(Ball _ball)
    {
        _ball.ownSprite.color = nowBall.prsColorStop;
        if (!firstDown)
        {
            firstDown = true;
            nextStartX = _ball.transform.localPosition.x;
            launchPoint.localPosition = new Vector3(nextStartX, 0);
            DownCallback(_ball);
        }
        else
        {
            _ball.RollToPoint(new Vector3(nextStartX, 0));
        }
    }

    public void DownCallback(Ball _ball)
    {
        downCount++;
        CheckTurnEnd();
    }

    public void CopyDownTrigger(Ball _ball)
    {
        copies.Remove(_ball);
        CheckTurnEnd();
    }

    /// <summary>Takes a ball out of play (DeadItem, a stopped ball): it goes down where it is.</summary>
    public void SkipBall(Ball _ball)
    {
        _ball.bounceState = Ball.BounceState.NONE;
        if (_ball is BounceCopyBall) ((BounceCopyBall)_ball).Once = true;
        _ball.DownTrigger();
    }

    /// <summary>A copy of a ball (COPY, or BOUNCY_COPY when it holds a bounce), turned aside.</summary>
    public void MakeCopyBall(Ball _ball)
    {
        bool bounce = _ball.bounceState == Ball.BounceState.BOUNCE;
        Ball copy = MakeBall(bounce ? Ball.g_BallKind.BOUNCY_COPY : Ball.g_BallKind.COPY, _ball, 20f);
        copy.power = _ball.power;
    }

    /// <summary>
    /// A ball with more power than the block it hit has HP: it keeps the power the block takes
    /// (_hp) and the rest goes on in a divided ball.
    /// </summary>
    public void CreateDivideBall(Ball _ball, Collision2D _col, int _hp)
    {
        Ball divided = MakeBall(Ball.g_BallKind.COPY, _ball, 30f);
        divided.power = _ball.power - _hp;
        divided.isDivided = true;
        _ball.power = _hp;
    }

    Ball MakeBall(Ball.g_BallKind _kind, Ball _from, float _turn)
    {
        Ball b = NewBall(_kind);
        b.transform.localPosition = _from.transform.localPosition;
        b.ownCollider.isTrigger = false;
        b.isRunning = true;
        b.ownSprite.color = GlobalDefines.g_CopyBallColor;
        Vector2 v = _from.ownBody.velocity;
        if (v.sqrMagnitude < 1f) v = Vector2.up * Speed();
        b.ownBody.velocity = Quaternion.Euler(0, 0, Random.Range(0, 2) == 0 ? _turn : -_turn) * v;
        copies.Add(b);
        return b;
    }

    Ball NewBall(Ball.g_BallKind _kind)
    {
        GameObject g = Instantiate(ballSamples[(int)_kind]);
        g.transform.parent = transform;
        g.name = _kind == Ball.g_BallKind.BASE ? "Ball_" + balls.Count : "Ball_" + _kind;
        g.SetActive(true);
        Ball b = g.GetComponent<Ball>();
        b.kind = _kind;
        Dress(b);
        return b;
    }

    /// <summary>The equipped ball's size, sprite and colour (moving or waiting) on _ball.</summary>
    void Dress(Ball _ball)
    {
        _ball.transform.localScale = new Vector3(ballSize, ballSize, 1);
        _ball.ownSprite.sprite = Singleton<PlayerManager>.Instance.ballZip[nowBall.design];
        _ball.ownSprite.color = _ball.isRunning ? nowBall.prsColorMove : nowBall.prsColorStop;
    }

    /// <summary>The turn ends once every ball is shot (the shoot routine is over) and down, and no copy is left.</summary>
    void CheckTurnEnd()
    {
        if (shooting && shootRoutine == null && downCount >= shotCount && copies.Count == 0) TurnEnd();
    }

    /// <summary>
    /// Brings every ball back to the launch point. _stop true: the turn is dropped (the game
    /// stopped); false: the balls roll back and the turn ends as usual.
    /// </summary>
    public void ReturnAllBall(bool _stop)
    {
        if (shootRoutine != null) StopCoroutine(shootRoutine);
        shootRoutine = null;
        foreach (Ball c in copies) Destroy(c.gameObject);
        copies.Clear();
        if (_stop) shooting = false;
        float x = firstDown ? nextStartX : BallStartX;
        ParkBalls(x);
        ballCountInField = 0;
        shootFreeze = false;
        if (!_stop && shooting)
        {
            nextStartX = x;
            downCount = shotCount;
            CheckTurnEnd();
        }
    }

    /// <summary>The turn's end: the board moves on, the added balls join, the game is saved.</summary>
    void TurnEnd()
    {
        shooting = false;
        BlockManager bm = Singleton<BlockManager>.Instance;
        BallStartX = nextStartX;
        bool over = bm.NextTurn();
        ballCount = Mathf.Min(ballCount + ballIngre, GlobalDefines.BallCountLimit);
        ballIngre = 0;
        ResetBalls();
        if (bm.gameCleared) return;
        if (over)
        {
            bm.GameOver();
            return;
        }
        GameState = (int)GlobalDefines.g_GameState.WAIT;
        bm.itemAvaliable = true;
        bm.SaveNow();
        bm.KeepTurnStart(false);
    }

    /// <summary>The pool holds ballCount balls, all waiting at the launch point.</summary>
    public void ResetBalls()
    {
        while (balls.Count < ballCount) balls.Add(NewBall(Ball.g_BallKind.BASE));
        while (balls.Count > ballCount)
        {
            Destroy(balls[balls.Count - 1].gameObject);
            balls.RemoveAt(balls.Count - 1);
        }
        ParkBalls(BallStartX);
        launchPoint.localPosition = new Vector3(BallStartX, 0);
        ballCountInField = 0;
    }

    /// <summary>Every ball stopped and waiting (a trigger) at x on the launch line.</summary>
    void ParkBalls(float x)
    {
        foreach (Ball b in balls)
        {
            b.StopAllCoroutines();
            b.Refresh();
            b.ownCollider.isTrigger = true;
            b.isRunning = false;
            b.transform.localPosition = new Vector3(x, 0);
        }
    }

    /// <summary>The equipped ball's look (PlayerManager.chosenBall) on every ball.</summary>
    public void UpdateBall()
    {
        Singleton<DataManager>.Instance.Table_Load();
        List<TableData_Ball> data = Singleton<BallDataManager>.Instance.data;
        int chosen = Singleton<PlayerManager>.Instance.chosenBall;
        nowBall = data[chosen < data.Count ? chosen : 0];
        ballSize = Singleton<PlayerManager>.Instance.GetSize(nowBall.size);
        foreach (Ball b in balls) Dress(b);
    }

    public void MultiplyBallIngre(int _multiple)
    {
        ballIngre += ballCount * (_multiple - 1);
        saveMultiplied = true;
    }

    /// <summary>The item panel's button: opens the panel while the game waits for a shot.</summary>
    public void OpenItemPanel()
    {
        if (GameState == (int)GlobalDefines.g_GameState.WAIT && Singleton<BlockManager>.Instance.itemAvaliable)
            itemPanel.SetActive(true);
    }
    #endregion

    #region game
    /// <summary>
    /// A new game of the current mode: classic from its first row, a stage from its map (_stage,
    /// or the current one). The new game is saved at once.
    /// </summary>
    public void MakeNewGame(int _stage = -1)
    {
        BlockManager bm = Singleton<BlockManager>.Instance;
        PlayerManager player = Singleton<PlayerManager>.Instance;
        ReturnAllBall(true);
        bm.clearStagePopup.SetActive(false);
        bm.clearEffect.SetActive(false);
        bm.ClearBoard();
        bm.Turn = 1;
        ballIngre = 0;
        saveMultiplied = false;

        if (bm.NowMode == BlockManager.GameMode.CLASSIC)
        {
            player.classicScore = 0;
            player.ContinueChance_Classic = 1;
            ballCount = 1;
            BallStartX = 0;
            BlockColorSetter.CurrentColorIndex = 0;
            bm.NewRow();
        }
        else if (bm.NowMode == BlockManager.GameMode.STAGE)
        {
            if (_stage < 0) _stage = bm.nowMap == null ? 0 : bm.nowMap.index;
            player.furtureStage = _stage;
            player.ContinueChance_Stage = 1;
            SetMultiplyUsed(BlockManager.GameMode.STAGE, false);
            StartMap(Singleton<MapDataManager>.Instance.data[_stage]);
        }
        StartGame(true);
    }

    /// <summary>Builds a stage or PVP map: its blocks, the balls it gives and where they start.</summary>
    public void StartMap(TableData_Map _map)
    {
        BlockManager bm = Singleton<BlockManager>.Instance;
        bm.nowMap = _map;
        bm.ClearBoard();
        bm.Turn = 1;
        BlockColorSetter.CurrentColorIndex = 0;
        bm.BuildMap(_map);
        ballCount = Mathf.Max(1, _map.ballLife);
        BallStartX = Mathf.Clamp(_map.firstBallPos * GlobalDefines.g_BlockTermX, -343, 343);
    }

    /// <summary>The game is ready for the first shot (a new one is also saved).</summary>
    public void StartGame(bool _new)
    {
        BlockManager bm = Singleton<BlockManager>.Instance;
        ResetBalls();
        bm.itemAvaliable = true;
        GameState = (int)GlobalDefines.g_GameState.WAIT;
        bm.ScoreRefresh();
        if (_new) bm.SaveNow();
        bm.KeepTurnStart(true);
    }

    /// <summary>Going on after a game over: a continue chance is spent, the rows nearest the end
    /// line are cleared and the game waits for the next shot.</summary>
    public void ReAttak()
    {
        BlockManager bm = Singleton<BlockManager>.Instance;
        PlayerManager player = Singleton<PlayerManager>.Instance;
        if (bm.NowMode == BlockManager.GameMode.CLASSIC) player.ContinueChance_Classic--;
        else if (bm.NowMode == BlockManager.GameMode.STAGE) player.ContinueChance_Stage--;
        bm.ClearBottomRows();
        if (bm.gameCleared) return;
        ResetBalls();
        bm.itemAvaliable = true;
        GameState = (int)GlobalDefines.g_GameState.WAIT;
        bm.SaveNow();
        bm.KeepTurnStart(true);
    }

    public void SaveUserdata(ref UserData _data)
    {
        if (_data == null) _data = new UserData();
        _data.BallStartX = BallStartX;
        _data.ballCount = ballCount;
        _data.ballIngre = ballIngre;
        _data.saveMultiplied = saveMultiplied;
        _data.multipleUsed = multiplyUsed;
    }

    public void LoadUserdata(UserData _data)
    {
        BallStartX = _data.BallStartX;
        ballCount = _data.ballCount;
        ballIngre = _data.ballIngre;
        saveMultiplied = _data.saveMultiplied;
        multiplyUsed = _data.multipleUsed;
    }
    #endregion
}
