// The host's commands, shared by the console program and the tests: run frames, tap a button
// (SendMessage to a named active object), the finger, the back key, app pause, and show (the
// screen as text).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    public const float Frame = 1f / 60f;
    static bool registered;
    static Vector3 finger;

    /// <summary>Registers the scenes, loads MainScene and runs frames until the menu is up.</summary>
    public static bool Start()
    {
        if (!registered)
        {
            Scenes.Register();
            registered = true;
        }
        SceneManager.LoadScene(Scenes.Main);
        for (int i = 0; i < 600; i++)
        {
            EngineHost.Step(Frame);
            SceneMain main = UnityEngine.Object.FindObjectOfType<SceneMain>();
            if (main != null && main.m_UI_SATATE == SceneMain.UI_STATE.READY_TOUCH) return true;
        }
        return false;
    }

    public static void Frames(int n)
    {
        EngineHost.Run(n, Frame);
    }

    /// <summary>What an NGUI button does: SendMessage(method[, arg]) on the named active object
    /// (a name or a path). arg is passed as an int when it parses as one. Null, or the error.</summary>
    public static string Tap(string obj, string method, string arg = null)
    {
        GameObject go = GameObject.Find(obj);
        if (go == null) return "no active object " + obj;
        if (!Array.Exists(go.GetComponents<MonoBehaviour>(), c => HasMethod(c.GetType(), method)))
            return "no method " + method + " on " + obj;
        if (arg == null) go.SendMessage(method);
        else if (int.TryParse(arg, out int n)) go.SendMessage(method, n);
        else go.SendMessage(method, arg);
        return null;
    }

    static bool HasMethod(Type t, string name)
    {
        for (; t != null; t = t.BaseType)
            if (t.GetMember(name, System.Reflection.MemberTypes.Method, System.Reflection.BindingFlags.Instance
                | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly).Length > 0)
                return true;
        return false;
    }

    /// <summary>Runs one command line; false on quit.</summary>
    public static bool Command(string line, TextWriter output)
    {
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        try
        {
            switch (w[0])
            {
                case "frames": Frames(w.Length > 1 ? int.Parse(w[1]) : 1); break;
                case "tap":
                    if (w.Length < 3) { output.WriteLine("usage: tap OBJECT METHOD [ARG]"); break; }
                    string err = Tap(w[1], w[2], w.Length > 3 ? string.Join(" ", w, 3, w.Length - 3) : null);
                    if (err != null) output.WriteLine(err);
                    break;
                case "press": case "move": Finger(w); break;
                case "release": Input.SetMouse(finger, false); break;
                case "key":
                    if (w.Length > 1 && w[1] == "escape") Input.ReleaseKey(KeyCode.Escape);
                    else output.WriteLine("keys: escape");
                    break;
                case "pause": EngineHost.SendApplicationFocus(false); EngineHost.SendApplicationPause(true); break;
                case "resume": EngineHost.SendApplicationPause(false); EngineHost.SendApplicationFocus(true); break;
                case "show": output.Write(Show()); break;
                case "quit": return false;
                default: output.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e)
        {
            output.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
        }
        Errors(output);
        return true;
    }

    static int errorsSeen;

    /// <summary>Prints the exceptions that game code threw since the last call (the engine logs
    /// and swallows them, as Unity does), each different one once with its count.</summary>
    public static void Errors(TextWriter output)
    {
        List<Exception> all = EngineHost.Exceptions;
        if (errorsSeen > all.Count) errorsSeen = 0;
        var lines = new List<string>();
        var counts = new Dictionary<string, int>();
        for (; errorsSeen < all.Count; errorsSeen++)
        {
            Exception e = all[errorsSeen];
            string line = "exception: " + e.GetType().Name + ": " + e.Message
                + (e.StackTrace == null ? "" : " " + e.StackTrace.Split('\n')[0].Trim());
            if (!counts.ContainsKey(line)) { lines.Add(line); counts[line] = 0; }
            counts[line]++;
        }
        foreach (string l in lines) output.WriteLine(counts[l] > 1 ? l + " (x" + counts[l] + ")" : l);
    }

    static void Finger(string[] w)
    {
        finger = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0);
        Input.SetMouse(finger, true);
    }

    /// <summary>The screen as text: the scene's name; in the game scene the board and the
    /// counters; then every active label with text, by its object's path.</summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        string scene = SceneManager.GetActiveScene().name;
        sb.AppendLine("scene " + scene);
        if (scene == Scenes.Game) Board(sb);
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (t.parent == null) Labels(t, sb);
        return sb.ToString();
    }

    /// <summary>Rows top down: a block's HP, an item's letter, + for a ball adder, . for empty.</summary>
    static void Board(StringBuilder sb)
    {
        BlockManager bm = Singleton<BlockManager>.Instance;
        sb.AppendLine(string.Format("mode {0} turn {1} balls {2} score {3} gems {4}", bm.NowMode, bm.Turn,
            Singleton<BallManager>.Instance.ballCount, Singleton<PlayerManager>.Instance.classicScore, Net_ST.I.INVEN_GEM));
        if (bm.blockMap == null) return;
        for (int y = 0; y < bm.blockMap.GetLength(1); y++)
        {
            StringBuilder row = new StringBuilder();
            for (int x = 0; x < bm.blockMap.GetLength(0); x++)
                row.Append(Cell(bm.blockMap[x, y]).PadLeft(4));
            sb.AppendLine(row.ToString());
        }
    }

    /// <summary>The letters of the field items, indexed by GlobalDefines.g_FieldItem.</summary>
    public const string ItemLetters = "NXYBJSDCUKR";

    static string Cell(MapHolder h)
    {
        if (h == null || !h.gameObject.activeInHierarchy) return ".";
        if (h is BlockHolder b) return b.HP.ToString();
        if (h is ItemHolder i) return i.kind >= 0 && i.kind < ItemLetters.Length ? ItemLetters[i.kind].ToString() : "?";
        if (h is BallAdder) return "+";
        return "?";
    }

    static void Labels(Transform t, StringBuilder sb)
    {
        if (!t.gameObject.activeSelf) return;
        StageSlot slot = t.GetComponent<StageSlot>();
        if (slot != null) { sb.AppendLine(Path(t) + ": " + SlotState(slot)); return; }
        LastUnClearedStageFlag flag = t.GetComponent<LastUnClearedStageFlag>();
        if (flag != null) sb.AppendLine(Path(t) + ": " + FlagState(flag));
        UILabel label = t.GetComponent<UILabel>();
        if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
            sb.AppendLine(Path(t) + ": " + label.text.Replace("\n", "\\n"));
        for (int i = 0; i < t.childCount; i++) Labels(t.GetChild(i), sb);
    }

    /// <summary>A map slot: its number ("(25)" for a special slot, which hides it), on (cleared),
    /// off (locked) or now (current), the stars earned, crown, flag, the arrow on to the next
    /// stage, and the sprite of the shown background.</summary>
    static string SlotState(StageSlot s)
    {
        int state = s.BG_on.activeSelf ? 0 : s.BG_now.activeSelf ? 2 : 1;
        int stars = 0;
        foreach (GameObject g in s.stars) if (s.starCon.activeSelf && g.transform.GetChild(1).gameObject.activeSelf) stars++;
        var w = new List<string> { s.stageLabel.gameObject.activeSelf ? s.stageLabel.text : "(" + (s.id + 1) + ")", new[] { "on", "off", "now" }[state], stars + "*" };
        if (s.crownObject.activeSelf) w.Add("crown");
        if (s.flagObject.activeSelf) w.Add("flag");
        w.Add(s.leftArrow.activeSelf ? "<" : s.rightArrow.activeSelf ? ">" : s.topArrow.activeSelf ? "^" : "-");
        w.Add((state == 0 ? s.On_Sprites : state == 1 ? s.Off_Sprites : s.Now_Sprites)[0].spriteName);
        return string.Join(" ", w);
    }

    /// <summary>The map's flag: the stage whose slot it stands on, or moving.</summary>
    static string FlagState(LastUnClearedStageFlag f)
    {
        foreach (StageSlot s in UnityEngine.Object.FindObjectsOfType<StageSlot>())
            if (Vector3.Distance(s.transform.parent.localPosition + s.transform.localPosition, f.transform.localPosition) < 1) return "on stage " + (s.id + 1);
        return f.CoroutineRunning ? "moving" : "off the slots";
    }

    public static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}
