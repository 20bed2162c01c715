// In-game items through the item panel's slots, and each refusal ItemSlot.DoYourJob checks.
using UnityEngine;
using Xunit;

public class ItemTests
{
    static BlockHolder a, b;

    static void Board()
    {
        Core.EmptyClassic();
        a = Core.BM.MakeBlock(Core.TETRA, 10, false, 2, 3);
        b = Core.BM.MakeBlock(Core.TETRA, 5, false, 8, 3);
    }

    static void Use(int kind)
    {
        TestHost.Tap("BallManager", "OpenItemPanel");
        TestHost.Frames(1);
        TestHost.Tap("ItemSlot" + kind, "DoYourJob");
        TestHost.Frames(1);
    }

    static bool PanelOpen => Core.Balls.itemPanel.activeSelf;

    [Fact]
    public void HalvingIsFreeOnceThenCostsGems()
    {
        Board();
        Use(1);
        Assert.Equal(new[] { 5, 3 }, new[] { a.HP, b.HP });
        Assert.False(PanelOpen);
        Assert.Equal(300, Net_ST.I.INVEN_GEM);
        Use(1);
        Assert.Equal(new[] { 3, 2 }, new[] { a.HP, b.HP });
        Assert.Equal(220, Net_ST.I.INVEN_GEM);

        // The used flag is kept in the save, so after a restart the item still costs gems.
        TestHost.Restart();
        TestHost.GoClassic();
        Core.BM.ClearBoard();
        a = Core.BM.MakeBlock(Core.TETRA, 10, false, 2, 3);
        Use(1);
        Assert.Equal(140, Net_ST.I.INVEN_GEM);
    }

    [Fact]
    public void DoublingAddsTheBallsAtTheNextTurnOnce()
    {
        Board();
        Use(2);
        Assert.Equal(1, Core.Balls.ballIngre);
        Assert.True(Core.Balls.saveMultiplied);
        Use(2);
        Assert.Equal(1, Core.Balls.ballIngre);
        Assert.True(PanelOpen);
        Core.PlayTurn();
        Assert.True(Core.Balls.ballCount >= 2);
    }

    [Fact]
    public void UndoBringsBackTheBoardBeforeTheShot()
    {
        TestHost.Start();
        TestHost.GoClassic();
        string before = Core.Board();
        Core.PlayTurn();
        Assert.NotEqual(before, Core.Board());
        Use(3);
        Assert.Equal(before, Core.Board());
        Assert.Equal(1, Core.BM.Turn);
    }

    [Fact]
    public void BreakAllEmptiesTheBoard()
    {
        Board();
        Core.BM.MakeBlock(Core.UNBREAKABLE, 3, false, 5, 5);
        Use(4);
        Assert.Empty(Core.BM.blockHolders);
        Assert.Equal(20, Singleton<PlayerManager>.Instance.classicScore);
    }

    [Fact]
    public void ItemsAreRefusedWhileShootingWhenHalvingDoesNothingAndWhenGemsAreShort()
    {
        Board();
        TestHost.Tap("BallManager", "OpenItemPanel");
        Core.BM.itemAvaliable = false;
        TestHost.Tap("ItemSlot4", "DoYourJob");
        Assert.Equal(2, Core.BM.blockHolders.Count);
        Core.BM.itemAvaliable = true;

        a.AddHP(-9);
        b.AddHP(-4);
        TestHost.Tap("ItemSlot1", "DoYourJob");
        Assert.True(PanelOpen);
        Assert.False(Singleton<PlayerManager>.Instance.SkillHpHalf_Used);

        a.AddHP(5);
        Core.Balls.itemPanel.SetActive(false);
        Net_ST.I.SAVETEXT("itemId1Used", "true");
        Net_ST.I.INVEN_GEM = 10;
        Use(1);
        Assert.Equal(6, a.HP);
        Assert.Equal(10, Net_ST.I.INVEN_GEM);
        Assert.True(Object.FindObjectOfType<PopupParent>().poorPopup.activeSelf);
        Assert.Equal(Core.POPUP, Core.Balls.GameState);
    }
}
