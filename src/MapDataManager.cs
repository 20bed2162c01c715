/*
 * Turns one JSON map file into TableData_Map entries: SimpleJSON finds the Map array, and each
 * element is turned back into text and read by JsonUtility. Entries are appended to data, or to
 * pvpDataMaps for PVP files. The matching loaded flag is set after any file.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public class MapDataManager : Singleton<MapDataManager> {

    public List<TableData_Map> data;
    public List<TableData_Map> pvpDataMaps;
    public bool loaded;
    public bool pvpLoaded;

    public void MapDataInit(string _data,bool isPvp = false)
    {
        // A list that is null or still empty is replaced, so both lists exist after any call.
        if (data == null|| data.Count == 0)
        {
            data = new List<TableData_Map>();
        }
        if (pvpDataMaps == null || pvpDataMaps.Count == 0)
        {
            pvpDataMaps = new List<TableData_Map>();
        }
        JSONNode js = JSON.Parse(_data);
        TableData_Map temp;
        int count = js["Map"].Count;

        if(isPvp)
        {
            // Only a PVP file read while DataVersion is still -1 sets it, so the first such file
            // wins.
            if (Singleton<PlayerManager>.Instance.DataVersion == -1)
            {
                Debug.Log("Data Version : " + js["DataVersion"].AsInt);
                Singleton<PlayerManager>.Instance.DataVersion = js["DataVersion"].AsInt;
            }
            for (int i = 0; i < count; ++i)
            {
                temp = JsonUtility.FromJson<TableData_Map>(js["Map"][i].ToString());
                pvpDataMaps.Add(temp);
            }
            pvpLoaded = true;
        }
        else
        {
            for (int i = 0; i < count; ++i)
            {
                temp = JsonUtility.FromJson<TableData_Map>(js["Map"][i].ToString());
                data.Add(temp);
            }
            loaded = true;
        }
    }
}
