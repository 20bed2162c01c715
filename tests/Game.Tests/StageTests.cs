// Stage mode: the map's slot states and snake order, playing a stage from its slot,
// clearing it (stars, mark, money) and failing it; the flag and the slots as the map scrolls.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Slot ids are 0-based, so id 0 is stage 1 and id 24 is stage 25.
/// </summary>
public class StageTests
{
    /// <summary>
    /// Returns every active slot object carrying that id. The checks run over all of them, and the
    /// scroll test uses Single to demand exactly one.
    /// </summary>
    static StageSlot[] Slots(int id) => Object.FindObjectsOfType<StageSlot>().Where(s => s.id == id && s.gameObject.activeSelf).ToArray();

    static void PlayStage(int slot)
    {
        TestHost.Tap("Slot_" + slot, "DoYourJob");
        // Waits up to 300 frames for the ball state to reach WAIT. If it never does, the loop
        // simply ends and the scene assertion below still runs.
        for (int i = 0; i < 300 && Core.Balls.GameState != Core.WAIT; i++) TestHost.Frames(1);
        Assert.Equal(Scenes.Game, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheMapSnakesAndEvery25thSlotIsSpecial()
    {
        TestHost.Start();
        // The labels show the snake order: grid positions 5 to 9 read stages 10 down to 6, so the
        // second row runs backwards.
        Assert.Contains("Grid/Slot_5: 10 ", TestHost.Show());
        Assert.Contains("Grid/Slot_9: 6 ", TestHost.Show());
        Assert.All(Slots(0), s => Assert.True(s.BG_now.activeSelf && s.flagObject.activeSelf));
        Assert.All(Slots(1), s => Assert.True(s.BG_off.activeSelf && !s.starCon.activeSelf));
        // Arrows follow that path: id 3 points right, id 4 ends its row and points up, and id 6 in
        // the reversed row points left.
        Assert.All(Slots(3), s => Assert.True(s.rightArrow.activeSelf));
        Assert.All(Slots(4), s => Assert.True(s.topArrow.activeSelf));
        Assert.All(Slots(6), s => Assert.True(s.leftArrow.activeSelf));
        // Stage 25 hides its number label and uses its own sprite; stage 26 starts the next sprite
        // series.
        StageSlot special = Slots(24).First();
        Assert.False(special.stageLabel.gameObject.activeSelf);
        Assert.Equal("stage_clear_high_01_2", special.On_Sprites[0].spriteName);
        Assert.Equal("stage_clear_high_02_1", Slots(25).First().On_Sprites[0].spriteName);
    }

    [Fact]
    public void ClearingAStageEarnsStarsAndMovesTheMapOn()
    {
        TestHost.Start();
        PlayStage(0);
        Assert.Equal(0, Core.BM.nowMap.index);
        Assert.True(Core.BM.blockCount > 0);
        // After every block breaks, this run gives 3 stars, sets stageMark to 1 and also pays 3
        // stage money.
        Core.BM.BreakBlockAll(1);
        string show = TestHost.Show();
        Assert.Contains("StageClearUI/Title: Stage 1 clear", show);
        Assert.Contains("StageClearUI/Star3: *", show);
        Assert.Equal(1, Singleton<PlayerManager>.Instance.stageMark);
        Assert.Equal(3, Singleton<PlayerManager>.Instance.ClearStar[0]);
        Assert.Equal(3, Singleton<PlayerManager>.Instance.stageMoney);

        TestHost.Tap("StageClearUI", "Home");
        TestHost.Frames(3);
        Assert.Equal(Scenes.Main, SceneManager.GetActiveScene().name);
        // Back on the map, stage 1 is shown cleared with a crown and its third star lit, stage 2
        // becomes the current slot and stage 3 stays locked.
        Assert.All(Slots(0), s => Assert.True(s.BG_on.activeSelf && s.crownObject.activeSelf && s.stars[2].transform.GetChild(1).gameObject.activeSelf));
        Assert.All(Slots(1), s => Assert.True(s.BG_now.activeSelf));
        Assert.All(Slots(2), s => Assert.True(s.BG_off.activeSelf));
    }

    [Fact]
    public void FailingAStageShowsTheFailurePopupAndReplayStartsItAgain()
    {
        TestHost.Start();
        PlayStage(0);
        Core.BM.blockHolders[0].AddHP(-1);
        Singleton<PlayerManager>.Instance.ContinueChance_Stage = 0;
        Core.BM.GameOver();
        TestHost.Frames(2);
        string show = TestHost.Show();
        Assert.Contains("StageClearUI/Title: Stage 1 failed", show);
        // The failure view leaves out the next button and the stars.
        Assert.DoesNotContain("NextButton", show);
        Assert.DoesNotContain("Star1", show);

        TestHost.Tap("StageClearUI", "Replay");
        TestHost.Frames(2);
        Assert.DoesNotContain("StageClearUI", TestHost.Show());
        Assert.Equal(Core.WAIT, Core.Balls.GameState);
        Assert.All(Core.BM.blockHolders, h => Assert.Equal(1, h.HP));
        Assert.Equal(1, Singleton<PlayerManager>.Instance.ContinueChance_Stage);
    }

    /// <summary>The main menu after stage mark (1-based) was cleared: the flag walks to the next slot.</summary>
    static void FlagWalksTo(int mark)
    {
        TestHost.Start();
        PlayerManager player = Singleton<PlayerManager>.Instance;
        // Records mark cleared stages with 3 stars each and arms the flag animation before
        // reloading the main scene.
        for (int i = 0; i < mark; i++) player.ClearStar.Add(3);
        player.stageMark = mark;
        LastUnClearedStageFlag.PlayAnimation = true;
        SceneManager.LoadScene(Scenes.Main);
        TestHost.Frames(3);
    }

    [Fact]
    public void AfterAClearTheFlagWalksUpFromTheClearedSlotToTheNext()
    {
        FlagWalksTo(5);
        Assert.Contains("StageFlag: moving", TestHost.Show());
        // With mark 5, the flag needs up to 240 frames to walk onto stage 6, and it clears
        // PlayAnimation when it arrives.
        TestHost.Frames(240);
        Assert.Contains("StageFlag: on stage 6", TestHost.Show());
        Assert.False(LastUnClearedStageFlag.PlayAnimation);
    }

    [Fact]
    public void StartingAStageWhileTheFlagWalksStandsItOnTheCurrentStage()
    {
        FlagWalksTo(6);
        // Going to id 6 mid-walk puts the flag straight on stage 7 without waiting for the
        // animation.
        Object.FindObjectOfType<StageUI>().GoStage(6);
        Assert.Contains("StageFlag: on stage 7", TestHost.Show());
    }

    [Fact]
    public void ScrollingTheMapToAndFroKeepsEveryWatchedStageOnTheMap()
    {
        TestHost.Start();
        StageUI map = Object.FindObjectOfType<StageUI>();
        // The row the view is centred on follows the board's height; it ends on row 9.
        foreach (int row in new[] { 10, 12, 13, 12, 9 })
        {
            // Each step moves the map by (row - 2) slot heights, and the last step leaves the view
            // on row 9.
            map.transform.localPosition = new Vector3(0, (row - 2) * GlobalDefines.g_MapSlotTermY);
            TestHost.Frames(1);
        }
        // Covers every id from the first slot of row 9 - g_MapScrollWatch through the last slot of
        // row 9 + g_MapScrollWatch. Each must exist exactly once after scrolling back and forth.
        for (int id = (9 - GlobalDefines.g_MapScrollWatch) * GlobalDefines.g_MapSlotPerLine; id < (9 + 1 + GlobalDefines.g_MapScrollWatch) * GlobalDefines.g_MapSlotPerLine; id++)
            Assert.Single(Slots(id));
    }

    [Fact]
    public void StarsComeFromTheTurnsTheMapGives()
    {
        // With endLine 2, turns 1 to 5 earn 3 stars, 6 to 10 earn 2, and 11 earns 1.
        TableData_Map map = new TableData_Map { endLine = 2 };
        Assert.Equal(3, BlockManager.StarsFor(map, 5));
        Assert.Equal(2, BlockManager.StarsFor(map, 6));
        Assert.Equal(2, BlockManager.StarsFor(map, 10));
        Assert.Equal(1, BlockManager.StarsFor(map, 11));
    }
}
