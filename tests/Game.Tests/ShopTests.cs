// The ball shop and the stage-money exchange: the list, buy, equip, the poor popup,
// the exchange rates, and all of it kept across a restart.
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Opens the shop from inside a classic game rather than from the main menu. The two frames let
    /// the popup build its slots before a test reads Show or taps a slot.
    /// </summary>
    static void OpenBallShop()
    {
        TestHost.Start();
        TestHost.GoClassic();
        TestHost.Tap("InGameBallButton", "OpenShop");
        TestHost.Frames(2);
    }

    [Fact]
    public void TheShopListsEveryBallWithPriceAndSize()
    {
        OpenBallShop();
        string show = TestHost.Show();
        // The twelve data entries line up with Slot_0 to Slot_11 in data order, so Slot_11 is the
        // last and dearest ball.
        Assert.Equal(12, Singleton<BallDataManager>.Instance.data.Count);
        Assert.Contains("/BallGrid/Slot_0/Price: 0", show);
        Assert.Contains("/BallGrid/Slot_0/Equip: EQUIPPED", show);
        Assert.Contains("/BallGrid/Slot_11/Price: 1000", show);
        Assert.Contains("/BallGrid/Slot_11/Size: 32mm", show);
        Assert.Contains("/BallGrid/Slot_11/Buy: BUY", show);
        Assert.Equal((int)GlobalDefines.g_GameState.POPUP, Singleton<BallManager>.Instance.GameState);

        TestHost.Tap("ShopLitePopup", "Close");
        TestHost.Frames(2);
        Assert.Null(GameObject.Find("ShopLitePopup"));
        Assert.Equal((int)GlobalDefines.g_GameState.WAIT, Singleton<BallManager>.Instance.GameState);
    }

    [Fact]
    public void BuyingTakesThePriceAndEquipsAndSurvivesARestart()
    {
        OpenBallShop();
        // Gems drop from 300 to 200, so Slot_2 costs 100. The purchase also equips the ball at
        // once, without a separate EquipBall tap.
        TestHost.Tap("Slot_2", "BuyBall");
        TestHost.Frames(1);
        Assert.Equal(200, Net_ST.I.INVEN_GEM);
        Assert.Contains("/Slot_2/Equip: EQUIPPED", TestHost.Show());
        // The default ball keeps its OWNED mark but loses EQUIPPED, so only one slot shows as
        // equipped.
        Assert.Contains("/Slot_0/Own: OWNED", TestHost.Show());

        // The next shot uses it.
        TestHost.Tap("ShopLitePopup", "Close");
        TestHost.Frames(2);
        Assert.Equal(2, Singleton<BallManager>.Instance.nowBall.index);

        // Restart keeps the same save file, so the gem count, the chosen ball and the owned flag
        // in SkinGet (1 means owned) must all come back from it.
        TestHost.Restart();
        Assert.Equal(200, Net_ST.I.INVEN_GEM);
        Assert.Equal(2, Singleton<PlayerManager>.Instance.chosenBall);
        Assert.Equal(1, Singleton<PlayerManager>.Instance.SkinGet[2]);
    }

    [Fact]
    public void EquippingAnOwnedBallMarksIt()
    {
        OpenBallShop();
        // Buying Slot_1 equips it, and EquipBall on Slot_0 then moves the choice back to the free
        // ball without charging anything.
        TestHost.Tap("Slot_1", "BuyBall");
        TestHost.Tap("Slot_0", "EquipBall");
        TestHost.Frames(1);
        Assert.Equal(0, Singleton<PlayerManager>.Instance.chosenBall);
        Assert.Equal(0, Singleton<BallManager>.Instance.nowBall.index);
        Assert.Contains("/Slot_0/Equip: EQUIPPED", TestHost.Show());
        Assert.Contains("/Slot_1/Own: OWNED", TestHost.Show());
    }

    [Fact]
    public void BuyingWithoutEnoughGemsOpensThePoorPopupAndTakesNothing()
    {
        OpenBallShop();
        // Slot_9 costs more than 300, so the buy is refused. Gems stay at 300, SkinGet[9] stays 0
        // and the poor popup opens instead.
        TestHost.Tap("Slot_9", "BuyBall");
        TestHost.Frames(1);
        Assert.Equal(300, Net_ST.I.INVEN_GEM);
        Assert.Equal(0, Singleton<PlayerManager>.Instance.SkinGet[9]);
        Assert.True(Object.FindObjectOfType<PopupParent>().poorPopup.activeSelf);
    }

    [Fact]
    public void EachExchangeTakesStageMoneyAndAddsGems()
    {
        TestHost.Start();
        // Worked through with 170: the first trade leaves 70, the first 50-trade leaves 20, and
        // the second 50-trade is refused. The 10-trade then leaves 10, so gems become 300 + 60 +
        // 27 + 5 = 392.
        Singleton<PlayerManager>.Instance.stageMoney = 170;
        TestHost.Tap("ExchangeUI", "Exchange_100_to_60");
        TestHost.Tap("ExchangeUI", "Exchange_50_to_27");
        TestHost.Tap("ExchangeUI", "Exchange_50_to_27");
        TestHost.Tap("ExchangeUI", "Exchange_10_to_5");
        Assert.Equal(10, Singleton<PlayerManager>.Instance.stageMoney);
        Assert.Equal(300 + 60 + 27 + 5, Net_ST.I.INVEN_GEM);

        TestHost.Restart();
        Assert.Equal(10, Singleton<PlayerManager>.Instance.stageMoney);
        Assert.Equal(392, Net_ST.I.INVEN_GEM);
    }
}
