// Stands in for the maker's framework's network/storage singleton (Net_ST): text kept by key in
// one save file, the inventory values, the connection flag, off-line saves and the log calls.
// The PVP server stand-in is another part of this partial class (Net_ST.Pvp.cs).
// Parts must not declare a constructor: this part owns it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

public partial class Net_ST
{
    static Net_ST _i;
    public static Net_ST I { get { return _i ??= new Net_ST(); } }

    /// <summary>Drops the instance; the next I re-reads the GAME_SAVE file.</summary>
    public static void Reset() { _i = null; }

    const int HeartPeriod = 300;
    const int Heart2Period = 600;

    readonly string _path;
    readonly Dictionary<string, string> _save;

    /// <summary>What IsConnect() answers; a test may turn it off.</summary>
    public bool Connected = true;
    public NetBattle PVP_INFO = new NetBattle();
    public string m_FLAG = "us";
    public string m_LANG = "en";
    /// <summary>"LogAdd name value", "LogMid ...", "LogMax ..." lines.</summary>
    public List<string> Logs = new List<string>();

    Net_ST()
    {
        string p = Environment.GetEnvironmentVariable("GAME_SAVE");
        _path = string.IsNullOrEmpty(p) ? "save.json" : p;
        _save = File.Exists(_path)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_path))
            : new Dictionary<string, string>();
        PVP_INFO.m_ME_score = LOADTEXT("PVP_SCORE", PVP_INFO.m_ME_score);
    }

    public string LOADTEXT(string key, string defaultValue)
    {
        return _save.TryGetValue(key, out string v) ? v : defaultValue;
    }

    public void SAVETEXT(string key, string value)
    {
        _save[key] = value;
        File.WriteAllText(_path, JsonSerializer.Serialize(_save, new JsonSerializerOptions
        { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
    }

    public int INVEN_GEM
    {
        get { return int.Parse(LOADTEXT("INVEN_GEM", "300")); }
        set { SAVETEXT("INVEN_GEM", value.ToString()); }
    }

    /// <summary>Seconds left until the next heart: counts down on unscaled time, then starts over.</summary>
    public int INVEN_HEART_SEC { get { return HeartPeriod - (int)Time.unscaledTime % HeartPeriod; } }
    public int INVEN_HEART2_SEC { get { return Heart2Period - (int)Time.unscaledTime % Heart2Period; } }

    public bool IsConnect() { return Connected; }

    /// <summary>Stores each value under "OFF_" + key, then ends.</summary>
    public IEnumerator OFF_Save(Dictionary<string, string> values)
    {
        foreach (var kv in values) SAVETEXT("OFF_" + kv.Key, kv.Value);
        yield break;
    }

    public void Call_LogAdd(MonoBehaviour_Event sender, string name, int value) { Logs.Add("LogAdd " + name + " " + value); }
    public void Call_LogMid(MonoBehaviour_Event sender, string name, int value) { Logs.Add("LogMid " + name + " " + value); }
    public void Call_LogMax(MonoBehaviour_Event sender, string name, int value) { Logs.Add("LogMax " + name + " " + value); }
}
