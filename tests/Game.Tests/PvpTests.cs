// PVP: the balance and entry data, the AI chain, the result rule, an AI duel
// through the built scenes, the refusal, the surrender, an online duel with the stand-in opponent
// and the disconnects, by frames and by the clock. An AI loss is not counted (PVP_SystemSupport.PVP_Lose).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PvpTests
{
    static PVP_SystemSupport Support => Singleton<PVP_SystemSupport>.Instance;
    static PVP_System Sys => Singleton<PVP_System>.Instance;

    static void RunUntil(Func<bool> done, int frames)
    {
        for (int i = 0; i < frames && !done(); i++) TestHost.Frames(1);
        Assert.True(done());
    }

    /// <summary>The PVP popup from the main menu, then its start button.</summary>
    static void StartMatching()
    {
        TestHost.Tap("PVPButton", "Make_PVP_Popup");
        TestHost.Frames(3);
        TestHost.Tap("PVP_Popup(Clone)", "MatchingStart");
    }

    /// <summary>Matching, the game scene and its loading popup, until the duel runs.</summary>
    static void StartDuel()
    {
        StartMatching();
        RunUntil(() => SceneManager.GetActiveScene().name == Scenes.Game && Sys.GameStarted, 1500);
    }

    static string PopupText(string name = "PopupOk")
    {
        return GameObject.Find(name).transform.Find("Text").GetComponent<UILabel>().text;
    }

    [Fact]
    public void TheBalanceAndEntryDataAreRead()
    {
        TestHost.Start();
        Assert.True(Support.BalanceData.Inited());
        Assert.True(Support.EntryBalance.Inited());
        Assert.Equal(10, Support.BalanceData.PatternList.Count);
        Assert.Equal(new AI_Pattern(4, 3.5f), Support.BalanceData.PatternList[9]);
        Assert.Equal(12, Support.BalanceData.PatternChainDataCount);
        Assert.Equal(10, Support.BalanceData.PatternChangeTime);
        Assert.Equal(5, Support.BalanceData.PatternRange.Count);
        Assert.Equal(new[] { 1300, 1499 }, new[] { Support.BalanceData.MapRange["\"League2\""].Key, Support.BalanceData.MapRange["\"League2\""].Value });
        Assert.Equal(80, Support.EntryBalance.PriceDictionary["League3"]);
        Assert.Equal(55, Support.EntryBalance.RewardDictionary["League1"]);
        Assert.Equal(new[] { 15, 50, 500, 1000 }, new[] { Support.StageClearBase_1, Support.StageClearBase_2, Support.PurchaseBase_1, Support.PurchaseBase_2 });
        Assert.Equal(5f, Support.MatchingTimeOut);
    }

    [Fact]
    public void TheAiChainDrawsFromItsLeaguesRange()
    {
        TestHost.Start();
        var ranges = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, int>>(Support.BalanceData.PatternRange.Values);
        for (int league = 1; league <= 5; league++)
        {
            var range = Support.BalanceData.PatternList.GetRange(ranges[league - 1].Key, ranges[league - 1].Value - ranges[league - 1].Key + 1);
            for (int n = 0; n < 20; n++)
            {
                Support.currentLeagueID = league;
                Support.CreatePatternChain();
                AI_PatterChain chain = Support.PatternChain;
                Assert.Equal(12, chain.Count);
                Assert.InRange(chain.percentage, 30 + 10 * league, 40 + 10 * league);
                for (int i = 0; i < chain.Count; i++) Assert.Contains(chain[i], range);
            }
        }
    }

    [Fact]
    public void AnAiDuelRunsFromThePopupToTheResult()
    {
        TestHost.Start();
        TestHost.Tap("PVPButton", "Make_PVP_Popup");
        TestHost.Frames(3);
        string show = TestHost.Show();
        Assert.Contains("PVP_Popup(Clone)/League: League 1", show);
        Assert.Contains("PVP_Popup(Clone)/Bet: Bet 30", show);
        Assert.Contains("PVP_Popup(Clone)/Reward: Reward 55", show);
        TestHost.Tap("PVP_Popup(Clone)", "MatchingStart");
        Assert.Equal(270, Net_ST.I.INVEN_GEM);
        TestHost.Frames(200);
        Assert.Equal(Scenes.Main, SceneManager.GetActiveScene().name);
        RunUntil(() => Sys.GameStarted, 1500);
        Assert.True(Support.AI_Matching);
        Assert.Equal(NetBattle.PVP_STATE.BATTLE, Net_ST.I.PVP_INFO.STATE);
        int blocks = Support.AllBlockCount;
        Assert.True(blocks > 0);
        Assert.Equal(blocks, Sys.user1.currentBlockCount);
        TestHost.Frames(600);
        Assert.True(Sys.user2.currentBlockCount < blocks, "the AI breaks blocks");

        // The clock runs out: the player broke nothing, so the AI has fewer blocks left.
        Support.PVP_Timer.GetComponent<PVP_Timer>().remainTime = 0.5f;
        RunUntil(() => GameObject.Find("PvpResultPopup") != null, 120);
        Assert.Equal("LOSE", GameObject.Find("PvpResultPopup").transform.Find("Title").GetComponent<UILabel>().text);
        Assert.Equal(0, Singleton<PlayerManager>.Instance.PVP_Lost);
        Assert.Equal(270, Net_ST.I.INVEN_GEM);

        // OK goes back to the main menu's PVP popup.
        TestHost.Tap("PvpResultPopup", "OK");
        RunUntil(() => GameObject.Find("PVP_Popup(Clone)") != null, 300);
    }

    [Theory]
    [InlineData(3, 5, "WIN", 325)]
    [InlineData(5, 3, "LOSE", 270)]
    [InlineData(4, 4, "DRAW", 300)]
    public void FewerBlocksLeftWins(int mine, int ai, string title, int gems)
    {
        TestHost.Start();
        StartDuel();
        Sys.user1.currentBlockCount = mine;
        Sys.user2.currentBlockCount = ai;
        Sys.GameOver();
        TestHost.Frames(1);
        Assert.Equal(title, GameObject.Find("PvpResultPopup").transform.Find("Title").GetComponent<UILabel>().text);
        Assert.Equal(gems, Net_ST.I.INVEN_GEM);
        PlayerManager p = Singleton<PlayerManager>.Instance;
        Assert.Equal(new[] { title == "WIN" ? 1 : 0, title == "DRAW" ? 1 : 0, 0 }, new[] { p.PVP_Win, p.PVP_Draw, p.PVP_Lost });
        Assert.Equal(NetBattle.PVP_STATE.OFF, Net_ST.I.PVP_INFO.STATE);
    }

    [Fact]
    public void TheBackKeyAsksAndSurrenderLoses()
    {
        TestHost.Start();
        StartDuel();
        TestHost.Command("key escape");
        TestHost.Frames(2);
        Assert.Equal("Give up this duel?", PopupText());
        TestHost.Tap("PopupOk", "OK");
        TestHost.Frames(1);
        Assert.Equal("LOSE", GameObject.Find("PvpResultPopup").transform.Find("Title").GetComponent<UILabel>().text);
        Assert.Equal(0, Singleton<PlayerManager>.Instance.PVP_Lost);
        Assert.True(Sys.IsGameOvered);
    }

    [Fact]
    public void TooFewGemsRefusesTheMatch()
    {
        TestHost.Start();
        Net_ST.I.INVEN_GEM = 20;
        StartMatching();
        TestHost.Frames(400);
        Assert.Equal("Not enough gems", PopupText());
        Assert.Equal(20, Net_ST.I.INVEN_GEM);
        Assert.Equal(Scenes.Main, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AnOnlineDuelIsPlayedToItsResultAndThePointsLast()
    {
        TestHost.Start();
        Net_ST.I.PvpOpponent = true;
        StartDuel();
        Assert.False(Support.AI_Matching);
        Assert.Equal("Rival", Sys.user2.nickLabel.text);
        Assert.Contains("LOADING", Net_ST.I.PvpReceived);
        TestHost.Frames(60);
        Assert.Contains("COUNT|" + Support.AllBlockCount + "|" + Sys.user1.ballCount + "|0", Net_ST.I.PvpReceived);

        // The stand-in opponent answers with its counts: the same blocks, no balls, its turn over.
        Assert.Equal(Support.AllBlockCount, Sys.user2.currentBlockCount);
        Assert.Equal(0, Sys.user2.ballCount);
        Assert.True(Sys.user2.turnEnd);

        // Shots until the player's balls run out; the opponent's CONNECT keeps the duel going.
        for (int shot = 0; shot < 30 && GameObject.Find("PvpResultPopup") == null; shot++)
            Core.PlayTurn();
        Assert.Null(GameObject.Find("PopupOk"));
        Assert.Contains("RESULT|win", Net_ST.I.PvpReceived);
        Assert.EndsWith("Win 1 Draw 0 Lost 0  Score 1215", PopupText("PvpResultPopup"));
        Assert.Equal(325, Net_ST.I.INVEN_GEM);

        // The server's new points are read again at the next start.
        TestHost.Restart();
        TestHost.Tap("PVPButton", "Make_PVP_Popup");
        TestHost.Frames(3);
        Assert.Contains("PVP_Popup(Clone)/League: League 1  (1215 points)", TestHost.Show());
    }

    [Fact]
    public void TheOpponentsSilenceEndsInItsDisconnectPopup()
    {
        TestHost.Start();
        Net_ST.I.PvpOpponent = true;
        Net_ST.I.PvpOpponentSilent = true;
        StartDuel();
        TestHost.Frames(540);
        Assert.Null(GameObject.Find("PopupOk"));
        TestHost.Frames(90);
        Assert.Equal("The opponent left the duel. Your bet is returned.", PopupText());
        Assert.Equal(300, Net_ST.I.INVEN_GEM);
        Assert.True(Sys.IsGameOvered);
    }

    [Fact]
    public void APauseOfTenSecondsEndsInTheClientDisconnectPopup()
    {
        TestHost.Start();
        Net_ST.I.PvpOpponent = true;
        StartDuel();
        TestHost.Command("pause");
        TestHost.Frames(300);
        TestHost.Command("resume");
        TestHost.Frames(1);
        Assert.Null(GameObject.Find("PopupOk"));
        TestHost.Command("pause");
        TestHost.Frames(610);
        TestHost.Command("resume");
        TestHost.Frames(1);
        Assert.Equal("The connection was lost.", PopupText());
        Assert.True(Sys.IsGameOvered);
    }

    [Fact]
    public void TenSecondsInTheBackgroundByTheClockEndTheDuel()
    {
        TestHost.Start();
        Net_ST.I.PvpOpponent = true;
        StartDuel();
        TestHost.Command("pause");
        System.Threading.Thread.Sleep(10500);
        TestHost.Command("resume");
        TestHost.Frames(1);
        Assert.Equal("The connection was lost.", PopupText());
    }
}
