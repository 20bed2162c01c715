// The shared test fixture: each test starts with a fresh save file and a reset engine, then the
// host's start (MainScene up), and drives it with the host's commands.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestHost
{
    /// <summary>The GAME_SAVE file of the current test.</summary>
    public static string SavePath;

    /// <summary>A fresh save file, a reset engine, and MainScene up (SceneMain READY_TOUCH).</summary>
    public static void Start()
    {
        if (SavePath != null) File.Delete(SavePath);
        SavePath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".json");
        Environment.SetEnvironmentVariable("GAME_SAVE", SavePath);
        Restart();
    }

    /// <summary>Starts the game again on the same save file, as a second run of the host does.</summary>
    public static void Restart()
    {
        Net_ST.Reset();
        EngineHost.Reset();
        Assert.True(Host.Start(), "MainScene came up");
    }

    public static void Frames(int n) => Host.Frames(n);

    /// <summary>The host's tap; fails the test when no active object has that name or path.</summary>
    public static void Tap(string path, string method, string arg = null) => Assert.Null(Host.Tap(path, method, arg));

    /// <summary>A host command line (press X Y, key escape, pause, ...).</summary>
    public static void Command(string line) => Host.Command(line, TextWriter.Null);

    public static string Show() => Host.Show();

    /// <summary>Taps the classic button and runs frames until the game scene is up and started.</summary>
    public static void GoClassic()
    {
        Tap("ClassicButton", "StageGo");
        for (int i = 0; i < 600 && !GameUp(); i++) Frames(1);
        Assert.True(GameUp(), "GameScene_stage came up");
        Frames(2);
    }

    static bool GameUp()
    {
        if (SceneManager.GetActiveScene().name != Scenes.Game) return false;
        BlockSupport b = UnityEngine.Object.FindObjectOfType<BlockSupport>();
        FieldItemSupport f = UnityEngine.Object.FindObjectOfType<FieldItemSupport>();
        return b != null && b.inited && f != null && f.inited;
    }
}
