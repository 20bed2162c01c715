// The continue and game-over screens: the countdown, going on for gems or by ad, the
// chances, the poor popup, and the game-over screen's share, retry and home.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ContinueTests
{
    static PopupParent PopPa => Object.FindObjectOfType<PopupParent>();
    static GameObject Screen(string name) => PopPa.transform.Find(name).gameObject;

    /// <summary>A classic game at the given turn ends; the countdown shows.</summary>
    static void EndClassicGame(int turn)
    {
        TestHost.Start();
        TestHost.GoClassic();
        Singleton<BlockManager>.Instance.Turn = turn;
        Singleton<BlockManager>.Instance.GameOver();
        TestHost.Frames(2);
        Assert.True(Screen("ContinueUI").activeSelf);
    }

    [Fact]
    public void GoingOnForGemsCostsHalfTheTurnsOnce()
    {
        EndClassicGame(7);
        Assert.Contains("ContinueUI/RetryLabel: 10", TestHost.Show());
        Assert.Contains("ContinueUI/StarButton/Price: 4", TestHost.Show());
        TestHost.Tap("ContinueUI", "StarReattack");
        TestHost.Frames(2);
        Assert.False(Screen("ContinueUI").activeSelf);
        Assert.Equal(296, Net_ST.I.INVEN_GEM);
        Assert.Equal((int)GlobalDefines.g_GameState.WAIT, Singleton<BallManager>.Instance.GameState);
        Assert.Equal(0, Singleton<PlayerManager>.Instance.ContinueChance_Classic);

        // No chance left: the next end goes straight to the game-over screen.
        Singleton<BlockManager>.Instance.GameOver();
        TestHost.Frames(2);
        Assert.False(Screen("ContinueUI").activeSelf);
        Assert.True(Screen("GameOverUI").activeSelf);
    }

    [Fact]
    public void AFailedAdShowsTheOkPopupAndThenTheCountdownRunsOn()
    {
        EndClassicGame(7);
        G.Ads.FailNext = true;
        TestHost.Tap("ContinueUI", "ReAttack");
        TestHost.Frames(120);
        Assert.Contains("PopupOk/Text: 실패", TestHost.Show());
        Assert.Contains("ContinueUI/RetryLabel: 10", TestHost.Show());
        TestHost.Tap("PopupOk", "OK");
        TestHost.Frames(70);
        Assert.Contains("ContinueUI/RetryLabel: 9", TestHost.Show());

        TestHost.Tap("ContinueUI", "ReAttack");
        TestHost.Frames(2);
        Assert.False(Screen("ContinueUI").activeSelf);
        Assert.Equal(300, Net_ST.I.INVEN_GEM);
        Assert.Equal(0, Singleton<PlayerManager>.Instance.ContinueChance_Classic);
    }

    [Fact]
    public void TooFewGemsOpenThePoorPopupAndHoldTheCountdown()
    {
        EndClassicGame(40);
        Net_ST.I.INVEN_GEM = 5;
        TestHost.Tap("ContinueUI", "StarReattack");
        TestHost.Frames(120);
        Assert.True(PopPa.poorPopup.activeSelf);
        Assert.Contains("ContinueUI/RetryLabel: 10", TestHost.Show());
        Assert.Equal(5, Net_ST.I.INVEN_GEM);
        TestHost.Tap("PoorOK", "DoYourJob");
        TestHost.Frames(70);
        Assert.False(PopPa.poorPopup.activeSelf);
        Assert.Contains("ContinueUI/RetryLabel: 9", TestHost.Show());
    }

    [Fact]
    public void TheCountdownEndsOnTheGameOverScreenWithShareAndRetry()
    {
        EndClassicGame(3);
        Singleton<PlayerManager>.Instance.classicScore = 120;
        Singleton<PlayerManager>.Instance.bestscore = 150;
        TestHost.Frames(60 * 11);
        Assert.False(Screen("ContinueUI").activeSelf);
        string show = TestHost.Show();
        Assert.Contains("GameOverUI/FinalScore: 120", show);
        Assert.Contains("GameOverUI/BestScore: 150", show);

        TestHost.Tap("GameOverUI", "ShareScore");
        Assert.Contains("downloads.example", Device.LastShareText);

        TestHost.Tap("GameOverUI", "ResetGame");
        TestHost.Frames(2);
        Assert.False(Screen("GameOverUI").activeSelf);
        Assert.Equal(1, Singleton<BlockManager>.Instance.Turn);
        Assert.Equal(0, Singleton<PlayerManager>.Instance.classicScore);
        Assert.Equal(Scenes.Game, SceneManager.GetActiveScene().name);
    }
}
