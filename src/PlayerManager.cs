using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's progress. What must outlive a restart is read from and written to Net_ST's saved
/// text at once, each value under its own key; the player's part of a game in progress goes
/// through SaveUserdata/LoadUserdata.
/// </summary>
public class PlayerManager : Singleton<PlayerManager>
{
    public int classicScore;
    public int furtureStage = -1;
    public int DataVersion = -1;
    public int ContinueChance_Classic = 1;
    public int ContinueChance_Stage = 1;
    public bool SkillHpHalf_Used;
    public bool SkillDouble_Used;
    public bool SkillUndo_Used;

    Sprite[] zip;
    int[] skins;
    List<int> clearStar;
    string savedClearStar;

    int LoadInt(string _key) { return int.Parse(Net_ST.I.LOADTEXT(_key, "0")); }
    void SaveInt(string _key, int _value) { Net_ST.I.SAVETEXT(_key, _value.ToString()); }
    bool LoadBool(string _key) { return bool.Parse(Net_ST.I.LOADTEXT(_key, "false")); }
    void SaveBool(string _key, bool _value) { Net_ST.I.SAVETEXT(_key, _value.ToString()); }

    public int chosenBall { get { return LoadInt("chosenBall"); } set { SaveInt("chosenBall", value); } }
    public int bestscore { get { return LoadInt("bestscore"); } set { SaveInt("bestscore", value); } }
    public int stageMark { get { return LoadInt("stageMark"); } set { SaveInt("stageMark", value); } }
    public int stageMoney { get { return LoadInt("stageMoney"); } set { SaveInt("stageMoney", value); } }
    public int bgKind { get { return LoadInt("bgKind"); } set { SaveInt("bgKind", value); } }
    public int starRatingCount_classic { get { return LoadInt("starRatingCount_classic"); } set { SaveInt("starRatingCount_classic", value); } }
    public int PVP_Win { get { return LoadInt("PVP_Win"); } set { SaveInt("PVP_Win", value); } }
    public int PVP_Draw { get { return LoadInt("PVP_Draw"); } set { SaveInt("PVP_Draw", value); } }
    public int PVP_Lost { get { return LoadInt("PVP_Lost"); } set { SaveInt("PVP_Lost", value); } }
    public bool NoAds { get { return LoadBool("NoAds"); } set { SaveBool("NoAds", value); } }
    public bool CheckedNewLeague { get { return LoadBool("CheckedNewLeague"); } set { SaveBool("CheckedNewLeague", value); } }

    /// <summary>The rating popup asks once, at the third classic game over.</summary>
    public bool NeedOpenStarRatingPopup { get { return starRatingCount_classic == 3; } }

    /// <summary>Stars of each cleared stage, by stage index; saved at the end of the frame that changed it.</summary>
    public List<int> ClearStar
    {
        get
        {
            if (clearStar == null)
            {
                savedClearStar = Net_ST.I.LOADTEXT("ClearStar", string.Empty);
                clearStar = new List<int>();
                foreach (string s in savedClearStar.Split(','))
                    if (s != string.Empty) clearStar.Add(int.Parse(s));
            }
            return clearStar;
        }
    }

    /// <summary>1 for each ball owned, by ball index; the first ball is always owned.</summary>
    public int[] SkinGet
    {
        get
        {
            if (skins == null)
            {
                Singleton<DataManager>.Instance.Table_Load();
                skins = new int[Singleton<BallDataManager>.Instance.data.Count];
                string[] saved = Net_ST.I.LOADTEXT("SkinGet", "1").Split(',');
                for (int i = 0; i < saved.Length && i < skins.Length; i++)
                    skins[i] = int.Parse(saved[i]);
                skins[0] = 1;
            }
            return skins;
        }
    }

    /// <summary>A sprite for each ball design (blank placeholders), by design index.</summary>
    public Sprite[] ballZip
    {
        get
        {
            if (zip == null) BallResourceInit();
            return zip;
        }
    }

    void LateUpdate()
    {
        if (clearStar == null) return;
        string s = string.Join(",", clearStar);
        if (s != savedClearStar)
        {
            savedClearStar = s;
            Net_ST.I.SAVETEXT("ClearStar", s);
        }
    }

    public void AddStar(int _value)
    {
        Net_ST.I.INVEN_GEM += _value;
    }

    /// <summary>Scores a broken block: in classic mode it adds to classicScore (and the best score it
    /// passes) and returns the score added; other modes add nothing and return 0.</summary>
    public int ScoreAdd()
    {
        if (Singleton<BlockManager>.Instance.NowMode != BlockManager.GameMode.CLASSIC) return 0;

        int score = GlobalDefines.g_ScoreBase;
        classicScore += score;
        if (classicScore > bestscore) bestscore = classicScore;
        return score;
    }

    /// <summary>A ball's size type as its diameter in the shop (mm) and on screen.</summary>
    public int GetSize(int _size)
    {
        return (int)GlobalDefines.g_BallBaseSize + _size * 4;
    }

    public int GetItemPrice(int _kind)
    {
        return GlobalDefines.g_GameItemPrice;
    }

    /// <summary>Counts an item's use by mode (0 half HP, 1 double balls, 2 undo).</summary>
    public void UseItem(int _index)
    {
        BlockManager.GameMode mode = Singleton<BlockManager>.Instance.NowMode;
        if (mode == BlockManager.GameMode.STAGE)
        {
            if (_index == 0) TrackingDataReport.UseHalfHpBlocksInStage++;
            if (_index == 1) TrackingDataReport.UseDoubleBallsInStage++;
            if (_index == 2) TrackingDataReport.UseUndoInStage++;
        }
        else if (mode == BlockManager.GameMode.CLASSIC)
        {
            if (_index == 0) TrackingDataReport.UseHalfHpBlocksInClassic++;
            if (_index == 1) TrackingDataReport.UseDoubleBallsInClassic++;
            if (_index == 2) TrackingDataReport.UseUndoInClassic++;
        }
    }

    public void ExchangeStageMoney(int _money, int _gem)
    {
        stageMoney -= _money;
        AddStar(_gem);
        TrackingDataReport.Report.LogAdd("스테이지머니_교환_" + _money, 1);
    }

    public void BallSkinOpen(int _id, int _price)
    {
        AddStar(-_price);
        SkinGet[_id] = 1;
        Net_ST.I.SAVETEXT("SkinGet", string.Join(",", skins));
    }

    public void BallResourceInit()
    {
        Singleton<DataManager>.Instance.Table_Load();
        int designs = 0;
        foreach (TableData_Ball ball in Singleton<BallDataManager>.Instance.data)
            designs = Mathf.Max(designs, ball.design + 1);

        zip = new Sprite[designs];
        for (int i = 0; i < designs; i++)
            zip[i] = Resources.Load<Sprite>("Ball/ball_" + i);
    }

    public void SaveUserdata(ref UserData _data)
    {
        if (Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.CLASSIC)
        {
            _data.classicScore = classicScore;
            _data.useReattackChance = ContinueChance_Classic;
        }
        else
            _data.useReattackChance = ContinueChance_Stage;
    }

    public void LoadUserdata(UserData _data)
    {
        if (Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.CLASSIC)
        {
            classicScore = _data.classicScore;
            ContinueChance_Classic = _data.useReattackChance;
        }
        else
            ContinueChance_Stage = _data.useReattackChance;
    }
}
