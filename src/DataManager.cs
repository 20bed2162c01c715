/*
 * Loads the game's static tables from Resources and keeps one UserData record for each of the
 * CLASSIC and STAGE modes, writing it to stored text and reading it back. Table_Load runs at most
 * once per instance, parsing every map and PVP map file through MapDataManager and the ball table
 * through BallDataManager. Saving has BallManager, BlockManager and PlayerManager fill the mode's
 * record, then serializes it with JsonUtility under a mode-specific key. Loading reads that key
 * back into BallManager and PlayerManager. Any other mode falls through every branch and does
 * nothing.
 */
using UnityEngine;
using System.IO;
using SimpleJSON;

public class DataManager : Singleton<DataManager>
{
    public UserData stageUserData;
    public UserData classicUserData;

    StringReader reader;
    TextAsset asset;
    TextAsset[] mapTextAssets;
    /// <summary>
    /// The try flags let Load_userData run once per mode. The success flags say that the mode's
    /// record holds saved or loaded data.
    /// </summary>
    public bool classicLoadTry;
    public bool stageLoadTry;
    public bool classicLoadSuccess;
    public bool stageLoadSuccess;
    bool tableLoaded;

    public void Table_Load()
    {
        if(tableLoaded)
            return;

        string foldername = "Json/Map";
        // LoadAll only supplies the count, because files are then loaded by name. They must be
        // named Map0 up to MapN-1 with no gaps, and map order follows those numbers.
        mapTextAssets = Resources.LoadAll<TextAsset>(foldername);

        Debug.Log("Map Json Files count" + mapTextAssets.Length);

        for (int i = 0; i < mapTextAssets.Length; ++i)
        {
            asset = Resources.Load<TextAsset>(foldername + "/Map" + i);
             Singleton<MapDataManager>.Instance.MapDataInit(asset.text);
        }
        //pvp
        foldername = "Json/PVP_Map";
        mapTextAssets = Resources.LoadAll<TextAsset>(foldername);
        for (int i = 0; i < mapTextAssets.Length; ++i)
        {
            asset = Resources.Load<TextAsset>(foldername + "/Map" + i);
            Singleton<MapDataManager>.Instance.MapDataInit(asset.text,true);
        }

        asset = (TextAsset)Resources.Load("Json/BallProduct", typeof(TextAsset));
        reader = new StringReader(asset.text);
        Singleton<BallDataManager>.Instance.BallDataInit(reader);

        tableLoaded = true;
    }

    public void Save_userdata(BlockManager.GameMode currentMode)
    {
        if (currentMode == BlockManager.GameMode.CLASSIC)
        {
            // Each manager gets the record by ref, so it can write its own fields into it or
            // replace it.
            Singleton<BallManager>.Instance.SaveUserdata(ref classicUserData);
            Singleton<BlockManager>.Instance.SaveUserdata(ref classicUserData);
            Singleton<PlayerManager>.Instance.SaveUserdata(ref classicUserData);
            STD.I.PLAYING_STAGE = Singleton<BlockManager>.Instance.Turn.ToString();
            classicLoadSuccess = true;
        }
        else if (currentMode == BlockManager.GameMode.STAGE)
        {
            Singleton<BallManager>.Instance.SaveUserdata(ref stageUserData);
            Singleton<BlockManager>.Instance.SaveUserdata(ref stageUserData);
            Singleton<PlayerManager>.Instance.SaveUserdata(ref stageUserData);
            stageLoadSuccess = true;
        }

        Save_nowData(currentMode);
    }
    /// <summary>
    /// Refreshes only PlayerManager's part of the record. The ball and block parts keep whatever
    /// the record held from the last save or load, and the whole record is written again.
    /// </summary>
    public void Save_playerData(BlockManager.GameMode currentMode)
    {
        if (currentMode == BlockManager.GameMode.CLASSIC)
        {
            Singleton<PlayerManager>.Instance.SaveUserdata(ref classicUserData);
        }
        else if (currentMode == BlockManager.GameMode.STAGE)
        {
            Singleton<PlayerManager>.Instance.SaveUserdata(ref stageUserData);
        }

        Save_nowData(currentMode);
    }
    public void Save_nowData(BlockManager.GameMode currentMode)
    {
        if (currentMode == BlockManager.GameMode.CLASSIC)
        {
            Net_ST.I.SAVETEXT("classicUserData", JsonUtility.ToJson(classicUserData, true).Trim());
        }
        else if (currentMode == BlockManager.GameMode.STAGE)
        {
            Net_ST.I.SAVETEXT("stageUserData", JsonUtility.ToJson(stageUserData, true).Trim());
        }
    }

    public void Load_userData(BlockManager.GameMode currentMode)
    {
        if (currentMode == BlockManager.GameMode.CLASSIC)
        {
            // The try flag is set before reading, so a mode is read at most once per instance,
            // even when nothing was stored.
            if (classicLoadTry) return;
            else
                classicLoadTry = true;
        }
        else if (currentMode == BlockManager.GameMode.STAGE)
        {
            if (stageLoadTry) return;
            else
                stageLoadTry = true;
        }

        string strUserdata = string.Empty;
        if (currentMode == BlockManager.GameMode.CLASSIC)
        {
            strUserdata = Net_ST.I.LOADTEXT("classicUserData", string.Empty);
        }
        else if (currentMode == BlockManager.GameMode.STAGE)
        {
            strUserdata = Net_ST.I.LOADTEXT("stageUserData", string.Empty);
        }

        // An empty string means nothing is stored for the mode, and the record and success flag
        // stay as they were.
        if (strUserdata == string.Empty) return;

        if (currentMode == BlockManager.GameMode.CLASSIC)
        {
            classicUserData = JsonUtility.FromJson<UserData>(strUserdata);
            // Only BallManager and PlayerManager receive the loaded record here.
            Singleton<BallManager>.Instance.LoadUserdata(classicUserData);
            Singleton<PlayerManager>.Instance.LoadUserdata(classicUserData);
            classicLoadSuccess = true;
        }
        else if (currentMode == BlockManager.GameMode.STAGE)
        {
            stageUserData = JsonUtility.FromJson<UserData>(strUserdata);
            Singleton<BallManager>.Instance.LoadUserdata(stageUserData);
            Singleton<PlayerManager>.Instance.LoadUserdata(stageUserData);
            stageLoadSuccess = true;
        }
    }

    /// <summary>
    /// Resets the stage record's ball start, reattack and block fields in memory only; the stored
    /// text keeps the old values until the next save. The classic record is left untouched.
    /// </summary>
    public void CleanUpUserData(BlockManager.GameMode mode)
    {
        switch (mode)
        {
            case BlockManager.GameMode.CLASSIC:
                break;
            case BlockManager.GameMode.STAGE:
                stageUserData.BallStartX = 0f;
                stageUserData.multipleUsed = false;
                stageUserData.useReattackChance = 1;
                stageUserData.BlockHpArray = null;
                stageUserData.ObjectTypeArray = null;
                stageUserData.TypeDetailArray = null;
                break;
        }
    }
}
