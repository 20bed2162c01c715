// GameScene_stage's popups under PopupParent: continue, game over, stage clear, the item panel
// and the poor (not enough gems) popup. All start hidden; the game shows them.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Builds PopupParent under the UI root, fills its popup fields and returns it to
    /// BuildGameScene, whose block support, ball manager and HUD keep references into it. GameOver
    /// runs first because the continue screen stores the object it returns.
    /// </summary>
    static PopupParent GamePopups(Transform ui)
    {
        PopupParent popPa = Make<PopupParent>("PopupParent", ui);
        Transform p = popPa.transform;

        GameOverUI over = GameOver(p, popPa);
        ContinueScreen(p, popPa, over);
        // Only the StageClearUI component is attached here. CoreParts later fetches it with
        // GetComponent and adds its labels, stars and buttons, and MakeBlockSupport stores this
        // same object, so both must run after this method.
        popPa.m_StageClearPopup = Hidden("StageClearUI", p);
        popPa.m_StageClearPopup.AddComponent<StageClearUI>();
        ItemPanel(p, popPa);
        popPa.poorPopup = Hidden("PoorPopup", p);
        Label("Text", popPa.poorPopup.transform, "Not enough gems");
        // The OK button sits 100 pixels below the message, and the rating popup's close button
        // uses the same offset.
        Make<PopupClose>("PoorOK", popPa.poorPopup.transform, 0, -100);
        popPa.starRatingPopup = Hidden("StarRatingPopup", p);
        Label("Text", popPa.starRatingPopup.transform, "Enjoying the game? Rate it!");
        Make<PopupClose>("RatingClose", popPa.starRatingPopup.transform, 0, -100);
        // The shop and the airship are kept as samples on PopupParent, not built under p, so
        // neither belongs to the popup tree made here.
        popPa.shopLiteSample = ShopLitePrefab();
        popPa.airshipSample = AirshipPrefab();
        return popPa;
    }

    /// <summary>The shop popup that PopupParent.ShopLitePopup clones: tab 0 the exchange of stage
    /// money (ExchangeUI), tab 1 the balls (BallUI, with its inactive slot sample).</summary>
    static GameObject ShopLitePrefab()
    {
        GameObject root = Make("ShopLitePopup");
        ScriptPopupShopLite shop = root.AddComponent<ScriptPopupShopLite>();
        GameObject exchange = Make("ExchangeTab", root.transform);
        exchange.AddComponent<ExchangeUI>();
        StageMoneyUI money = Make<StageMoneyUI>("StageMoney", exchange.transform, 0, 300);
        money.ownLabel = Label("Label", money.transform);

        BallUI balls = Make<BallUI>("BallTab", root.transform);
        // Ownership runs from the shop to the ball tab to the slot: the tab's UImama is the shop,
        // and each slot's UImama is the tab.
        balls.UImama = shop;
        balls.ownPanel = Make<UIPanel>("BallPanel", balls.transform);
        balls.slotGrid = Make<UIGrid>("BallGrid", balls.ownPanel.transform, -200, 400);
        // Slots go three to a row, with rows 260 pixels apart, starting from the grid's place at
        // -200, 400.
        balls.slotGrid.maxPerLine = 3;
        balls.slotGrid.cellHeight = 260;
        GameObject sample = Hidden("SlotSample", balls.ownPanel.transform);
        BallSlot slot = sample.AddComponent<BallSlot>();
        slot.UImama = balls;
        slot.ballImage = Make<UITexture>("Image", sample.transform);
        // The slot's labels stack downward: size at -60 and price at -90, then buy, own and equip
        // all at -120, on the same spot.
        slot.ballSize = Label("Size", sample.transform, "", 0, -60);
        slot.ballPrice = Label("Price", sample.transform, "", 0, -90);
        slot.buyObject = Label("Buy", sample.transform, "BUY", 0, -120).gameObject;
        slot.ownObject = Label("Own", sample.transform, "OWNED", 0, -120).gameObject;
        slot.equipObject = Label("Equip", sample.transform, "EQUIPPED", 0, -120).gameObject;
        balls.slotSample = sample;
        // The array order gives the tab indices, so swapping the entries swaps what each tab index
        // shows.
        shop.tabs = new[] { exchange, balls.gameObject };
        return Prefab(root);
    }

    /// <summary>The ad airship that PopupParent sends across once the ready time is reached: its
    /// flight tween, the TV icons and the reward stars that fly to StarUI.</summary>
    static GameObject AirshipPrefab()
    {
        GameObject root = Make("AdAirship");
        root.AddComponent<UISprite>().spriteName = "airship";
        TweenPosition flight = root.AddComponent<TweenPosition>();
        flight.duration = 8f;
        AdAirship ship = root.AddComponent<AdAirship>();
        // tweener, stars and starContainer are passed to Set with their field names as strings, so
        // renaming those AdAirship fields is not caught at compile time.
        Set(ship, "tweener", root.AddComponent<UIPlayTween>());
        ship.adButton = Make<AdButton>("AdButton", root.transform);
        ship.TvIcon_1 = Sprite("TvIcon_1", root.transform, "airship_tv_1").gameObject;
        // The first two TV icons get a 0.3 second scale tween, and the third gets both an alpha
        // and a scale tween of that length.
        ship.TvIcon_1.AddComponent<TweenScale>().duration = 0.3f;
        ship.TvIcon_2 = Sprite("TvIcon_2", root.transform, "airship_tv_2").gameObject;
        ship.TvIcon_2.AddComponent<TweenScale>().duration = 0.3f;
        ship.TvIcon_3 = Sprite("TvIcon_3", root.transform, "airship_tv_3").gameObject;
        ship.TvIcon_3.AddComponent<TweenAlpha>().duration = 0.3f;
        ship.TvIcon_3.AddComponent<TweenScale>().duration = 0.3f;
        GameObject stars = Hidden("Stars", root.transform);
        var list = new System.Collections.Generic.List<GameObject>();
        // Five reward stars, Star0 to Star4, are listed in the order they are made.
        for (int i = 0; i < 5; i++)
        {
            GameObject star = Sprite("Star" + i, stars.transform, "star").gameObject;
            star.AddComponent<NGUI_MYSET>();
            list.Add(star);
        }
        Set(ship, "stars", list);
        Set(ship, "starContainer", stars);
        return Prefab(root);
    }

    static void ContinueScreen(Transform p, PopupParent popPa, GameOverUI over)
    {
        // BuildGameScene finds this object under PopupParent by the name ContinueUI for the ball
        // manager's continuePopup.
        GameObject go = Hidden("ContinueUI", p);
        ContinueUI c = go.AddComponent<ContinueUI>();
        c.PopPa = popPa;
        c.gameOverUI = over.gameObject;
        Label("Title", go.transform, "Continue?", 0, 300);
        c.retryLabel = Label("RetryLabel", go.transform, "10", 0, 100);
        c.starButton = Make("StarButton", go.transform, -150, -200);
        c.starPrice = Label("Price", c.starButton.transform);
        c.watchButton = Make("WatchButton", go.transform, 150, -200);
        Label("Label", c.watchButton.transform, "Watch");
    }

    static GameOverUI GameOver(Transform p, PopupParent popPa)
    {
        GameObject go = Hidden("GameOverUI", p);
        go.AddComponent<UIPlaySound>();
        go.AddComponent<FXSoundOption>();
        GameOverUI g = go.AddComponent<GameOverUI>();
        g.PopPa = popPa;
        g.ClassicResultTitle = Label("ClassicResultTitle", go.transform, "Score", 0, 300).gameObject;
        g.finalScore = Label("FinalScore", go.transform, "0", 0, 200);
        // ClassicResultScore and ClassicResultBest are the same objects as finalScore and
        // bestScore, so switching one field's object on or off affects the other.
        g.ClassicResultScore = g.finalScore.gameObject;
        g.bestScore = Label("BestScore", go.transform, "0", 0, 100).gameObject;
        g.ClassicResultBest = g.bestScore;
        // The stage title and text sit at the same heights as the classic title and score, 300 and
        // 200, so the two sets overlap.
        g.StageResultTitle = Label("StageResultTitle", go.transform, "Stage", 0, 300).gameObject;
        g.StageResultText = Label("StageResultText", go.transform, "", 0, 200).gameObject;
        return g;
    }

    /// <summary>The item panel: four ItemSlots (kinds 1-4) and its close button.</summary>
    static void ItemPanel(Transform p, PopupParent popPa)
    {
        // BuildGameScene finds this object by the name ItemUseUI for the ball manager's itemPanel.
        GameObject go = Hidden("ItemUseUI", p);
        ItemUseUI ui = go.AddComponent<ItemUseUI>();
        ui.PopPa = popPa;
        ui.nowStar = Label("NowStar", go.transform, "", 0, 300);
        // Prices stays empty, and each slot keeps its own price label in PriceLabel.
        ui.Prices = new UILabel[0];
        PopupClose close = Make<PopupClose>("Close", go.transform, 300, 300);
        for (int kind = 1; kind <= 4; kind++)
        {
            // (kind - 2.5) * 160 centers the four slots: kinds 1 to 4 land at x -240, -80, 80 and
            // 240, and all of them share the one close button.
            ItemSlot slot = Make<ItemSlot>("ItemSlot" + kind, go.transform, (kind - 2.5f) * 160, 0);
            slot.kind = kind;
            slot.close = close;
            slot.UImama = ui;
            slot.PriceLabel = Label("Price", slot.transform, "", 0, -60);
        }
    }
}
