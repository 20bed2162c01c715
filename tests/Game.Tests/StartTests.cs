// The start: the host shows the main menu, the classic button loads the game scene in
// classic mode with its objects started, the back key and quit do what they say.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test starts from a fresh save, so the main menu shows the starting 300 gems and stage 1 as
/// the current slot.
/// </summary>
public class StartTests
{
    [Fact]
    public void ShowPrintsTheMainMenu()
    {
        TestHost.Start();
        string show = TestHost.Show();
        Assert.StartsWith("scene MainScene", show);
        Assert.Contains("UI Root/Menu/ClassicButton/Label: CLASSIC", show);
        Assert.Contains("UI Root/StarUI/Label: 300", show);
        Assert.Contains("/Slot_0: 1 now", show);
        // Any exception raised while the engine ran is collected in EngineHost.Exceptions, so an
        // empty list means the scene started cleanly.
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ClassicButtonLoadsTheGameSceneInClassic()
    {
        TestHost.Start();
        TestHost.GoClassic();
        Assert.Equal(BlockManager.GameMode.CLASSIC, Singleton<BlockManager>.Instance.NowMode);
        BlockSupport blocks = UnityEngine.Object.FindObjectOfType<BlockSupport>();
        // The game scene's support objects must register their own transforms as the managers'
        // block and item parents.
        Assert.Same(blocks.transform, Singleton<BlockManager>.Instance.blockParent);
        Assert.Same(UnityEngine.Object.FindObjectOfType<FieldItemSupport>().transform, Singleton<FieldItemManager>.Instance.itemParent);
        // Loading the game scene unloads the main scene, so SceneMain no longer exists.
        Assert.Null(UnityEngine.Object.FindObjectOfType<SceneMain>());
        // Carriage returns are stripped so the two-line prefix matches on either line-ending
        // style.
        Assert.StartsWith("scene GameScene_stage\nmode CLASSIC turn ", TestHost.Show().Replace("\r", ""));
        TestHost.Frames(60);
        Assert.Empty(EngineHost.Exceptions);   // every object of both scenes started with its fields
    }

    [Fact]
    public void EscapeOnTheGameOverScreenGoesHome()
    {
        TestHost.Start();
        TestHost.GoClassic();
        GameObject over = UnityEngine.Object.FindObjectOfType<PopupParent>().transform.Find("GameOverUI").gameObject;
        over.SetActive(true);
        TestHost.Frames(1);
        TestHost.Command("key escape");
        // Waits up to 120 frames for the scene change to the main menu.
        for (int i = 0; i < 120 && SceneManager.GetActiveScene().name != Scenes.Main; i++) TestHost.Frames(1);
        Assert.Equal(Scenes.Main, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheHostReadsCommandsUntilQuit()
    {
        TestHost.Start();
        string file = Path.Combine(Path.GetTempPath(), "game-cmd-" + Guid.NewGuid().ToString("N") + ".txt");
        File.WriteAllText(file, "frames 2\ntap ClassicButton StageGo\nframes 30\nshow\nquit\nshow\n");
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured for the duration of Main and restored in finally, so later
        // tests write to the real console even if an assertion fails.
        Console.SetOut(output);
        try { Assert.Equal(0, Program.Main(new[] { file })); }
        finally { Console.SetOut(console); }
        string text = output.ToString();
        Assert.Contains("scene GameScene_stage", text);
        Assert.Contains("> quit", text);
        Assert.Single(text.Split('\n'), l => l.StartsWith("scene "));
    }
}
