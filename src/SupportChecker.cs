using UnityEngine;

/// <summary>
/// The game scene's starter: once BlockSupport and FieldItemSupport have filled their managers,
/// it starts the game of BlockManager.NowMode. Classic brings back the saved game where there is
/// one, a stage starts clean from its map, PVP waits for PVP_System to call Start_PVP_Game.
/// </summary>
public class SupportChecker : MonoBehaviour
{
    public BlockSupport blockSupport;
    public FieldItemSupport fieldItemSupport;
    public BallManager ballManager;

    bool started;
    bool pvpAsked;

    void Awake()
    {
        if (Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.PVP)
            Singleton<PVP_SystemSupport>.Instance.GameManager = gameObject;
    }

    void Update()
    {
        if (started || !blockSupport.inited || !fieldItemSupport.inited) return;
        started = true;

        BlockManager bm = Singleton<BlockManager>.Instance;
        DataManager data = Singleton<DataManager>.Instance;
        bm.ForgetBoard();
        bm.AdderTweenMarkObject = ballManager.adderTweenMark;
        ballManager.UpdateBall();

        switch (bm.NowMode)
        {
            case BlockManager.GameMode.CLASSIC:
                data.Load_userData(BlockManager.GameMode.CLASSIC);
                UserData saved = data.classicUserData;
                if (saved != null)
                {
                    ballManager.LoadUserdata(saved);
                    Singleton<PlayerManager>.Instance.LoadUserdata(saved);
                    bm.LoadUserdata(saved);
                    ballManager.StartGame(false);
                }
                else
                {
                    ballManager.MakeNewGame();
                }
                break;
            case BlockManager.GameMode.STAGE:
                ballManager.MakeNewGame();
                break;
            case BlockManager.GameMode.PVP:
                if (pvpAsked) Start_PVP_Game();
                break;
        }
    }

    /// <summary>
    /// PVP: a map drawn from the league's list (GlobalDefines.MapIndex_League1..5 by
    /// PVP_SystemSupport.currentLeagueID) is built for the player's side.
    /// </summary>
    public void Start_PVP_Game()
    {
        pvpAsked = true;
        if (!started) return;

        PVP_SystemSupport pvp = Singleton<PVP_SystemSupport>.Instance;
        int[][] leagues = { GlobalDefines.MapIndex_League1, GlobalDefines.MapIndex_League2, GlobalDefines.MapIndex_League3,
            GlobalDefines.MapIndex_League4, GlobalDefines.MapIndex_League5 };
        int[] list = leagues[pvp.currentLeagueID - 1];
        TableData_Map map = Singleton<MapDataManager>.Instance.pvpDataMaps[list[Random.Range(0, list.Length)]];

        pvp.CurreDataMap = map;
        ballManager.ReturnAllBall(true);
        ballManager.StartMap(map);
        pvp.AllBlockCount = Singleton<BlockManager>.Instance.blockCount;
        ballManager.StartGame(false);
    }
}
