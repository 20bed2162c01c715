// MainScene: the main menu (classic and PVP buttons), the stage map, the gem and stage-money
// counters, the exchange, the main background and the popup parent. SceneMain starts it.
using UnityEngine;

public static partial class Scenes
{
    static void BuildMainScene()
    {
        Camera cam = MakeCamera(1f);

        // NGUI's UIRoot: 1280 pixels fill the camera's 2 world units.
        Transform ui = Make("UI Root").transform;
        ui.localScale = Vector3.one * (2f / 1280);
        UIWidget screen = ScreenWidget(ui);
        Transform popups = Make("PopupParent", ui).transform;

        MainBackground(ui, cam, screen);
        StageUI stageUI = StageMap(ui, popups);

        Transform menu = Make("Menu", ui, 0, -420).transform;
        TempStageSelector classic = Make<TempStageSelector>("ClassicButton", menu, -180, 0);
        classic.selectMode = BlockManager.GameMode.CLASSIC;
        classic.PopupParent = popups;
        Label("Label", classic.transform, "CLASSIC");

        TempStageSelector pvp = Make<TempStageSelector>("PVPButton", menu, 180, 0);
        pvp.selectMode = BlockManager.GameMode.PVP;
        pvp.PopupParent = popups;
        pvp.IsMultiButton = true;
        Label("Label", pvp.transform, "PVP");
        Set(pvp, "multiButtonEffectAlpha", Make<TweenAlpha>("Effect", pvp.transform));
        Set(pvp, "PVP_Popup", PvpPopupPrefab());
        Set(pvp, "FlagPopup", FlagPopupPrefab());

        StarUI star = Make<StarUI>("StarUI", ui, -250, 600);
        star.starText = Label("Label", star.transform);
        StageMoneyUI money = Make<StageMoneyUI>("StageMoneyUI", ui, 250, 600);
        money.ownLabel = Label("Label", money.transform);
        Make<ExchangeUI>("ExchangeUI", ui, 0, -560);

        Make<SceneMain>("SceneMain", ui).pvpSelector = pvp;
        MenuDecor(ui, classic.gameObject, pvp.gameObject, star);
        // PVP: the screens and the server link of this scene (they register with PVP_SystemSupport).
        Make<PVP_SystemUI>("PVP_SystemUI", ui).PopupParent = popups;
        Make<PVP_EventManager>("PVP_EventManager", ui);
    }

    /// <summary>The menu's effects, sounds and tools: sprite-sequence effects over an atlas, the
    /// effect-sound switch on the buttons, the menu music, the logo per language, the gem label's
    /// refresh, the classic button's tracking, and the two layout tools (editor context menus).</summary>
    static void MenuDecor(Transform ui, GameObject classic, GameObject pvp, StarUI star)
    {
        UIAtlas atlas = Make<UIAtlas>("EffectAtlas");
        foreach (string n in new[] { "sparkle", "sparkle1", "sparkle2", "sparkle3", "sparkle4", "shine1", "shine2", "shine3", "glow1", "glow2", "cat_back" })
            atlas.spriteList.Add(new UISpriteData { name = n });
        Prefab(atlas.gameObject);
        Effect<ImageRotationEffect>("Sparkle", pvp.transform, atlas, "sparkle1", 0.1f).AutoStart = true;
        Effect<CollectionRotateEffect>("Shine", ui, atlas, "shine1", 0.2f).AutoStart = true;
        Set(Effect<CustomRotationEffect>("Glow", classic.transform, atlas, "glow1", 0.1f), "m_CustomDelayList", new System.Collections.Generic.List<float> { 0.1f, 0.3f });

        foreach (GameObject button in new[] { classic, pvp })
        {
            button.AddComponent<UIPlaySound>();
            button.AddComponent<FXSoundOption>();
        }
        TrackingComponent track = classic.AddComponent<TrackingComponent>();
        track.trackingText = "클래식_시작_클릭";
        Make<BGMPlayer>("BGMPlayer", ui).m_target = Make<AudioSource>("Music", ui);
        star.starText.gameObject.AddComponent<NguiLabelAutoRefresh>();
        AdWaitingTimeText wait = Make<AdWaitingTimeText>("HeartWait", ui, 0, 600);
        wait.Targetlabel = Label("Label", wait.transform);

        LocalizationSprite logo = Make<LocalizationSprite>("Logo", ui, 0, 480);
        Set(logo, "spriteKR", Sprite("Logo_KR", logo.transform, "logo_kr"));
        Set(logo, "spriteJP", Sprite("Logo_JP", logo.transform, "logo_jp"));
        Set(logo, "spriteOther", Sprite("Logo_Other", logo.transform, "logo_en"));

        UIWidget profile = Make<UIWidget>("Profile", ui, 0, 380);
        UIModifier modifier = profile.gameObject.AddComponent<UIModifier>();
        modifier.childName1 = "Nick";
        modifier.childName2 = "Best";
        Label("Nick", profile.transform, "Player");
        Label("Best", profile.transform, "0");
        UISprite card = Sprite("CatCard", ui, "card_back", 0, 300);
        UIModifier_cat cat = card.gameObject.AddComponent<UIModifier_cat>();
        cat.childName = "Back";
        cat.atlasName = atlas;
        cat.spriteName = "cat_back";
        Sprite("Back", card.transform, "card_plain");
    }

    /// <summary>A looping sprite-sequence effect on a UISprite that starts at its first frame.</summary>
    static T Effect<T>(string name, Transform parent, UIAtlas atlas, string first, float delay) where T : MonoBehaviour
    {
        UISprite sprite = Sprite(name, parent, first);
        T e = sprite.gameObject.AddComponent<T>();
        Set(e, "m_effectImage", sprite);
        Set(e, "m_atlas", atlas);
        Set(e, "m_change_delay", delay);
        Set(e, "Loop", true);
        return e;
    }

    static void MainBackground(Transform ui, Camera cam, UIWidget screen)
    {
        GameObject bg = Make("MainBGUI", ui);
        // MainBGUI plays its music itself.
        bg.AddComponent<AudioSource>().playOnAwake = false;
        MainBGUI main = bg.AddComponent<MainBGUI>();
        main.BGname = new[] { "main_bg_01", "main_bg_02", "main_bg_03" };
        main.main = Make<AF_SPRITE_ANI>("Main", bg.transform);
        main.nemo = Make<AF_SPRITE_ANI>("Nemo", bg.transform);
        main.cameraBG = cam;
        main.screenWidget = screen;
    }

    /// <summary>The stage map: a clipped panel holding the board (StageUI) with its grid, the
    /// inactive slot sample and the flag on the current stage.</summary>
    static StageUI StageMap(Transform ui, Transform popups)
    {
        UIPanel panel = Make<UIPanel>("StagePanel", ui, 70, -420);
        StageUI stage = Make<StageUI>("StageUI", panel.transform);
        stage.ownPanel = panel;
        stage.popupParent = popups;
        // Rows go up (g_MapSlotTermY < 0). The grid sits 70 left of the flag's origin, as the
        // flag measures its way from 70 to its right (LastUnClearedStageFlag.MoveToDestStage).
        UIGrid grid = Make<UIGrid>("Grid", stage.transform, -70, 0);
        grid.cellWidth = GlobalDefines.g_MapSlotTermX;
        grid.cellHeight = GlobalDefines.g_MapSlotTermY;
        grid.maxPerLine = GlobalDefines.g_MapSlotPerLine;
        // Centred columns, as StageUI.SlotInit places a recycled slot.
        grid.pivot = UIWidget.Pivot.Top;
        stage.slotGrid = grid;
        stage.slotSample = StageSlotSample(stage);

        LastUnClearedStageFlag flag = Make<LastUnClearedStageFlag>("StageFlag", stage.transform);
        Set(flag, "normalIconSprite", Sprite("NormalIcon", flag.transform, "stage_flag"));
        Set(flag, "noAdsIconSprite", Sprite("NoAdsIcon", flag.transform, "stage_flag_noads"));
        Set(stage, "stageFlag", flag);
        return stage;
    }

    /// <summary>One stage slot: three backgrounds (cleared, locked, current), the number, three
    /// stars (each an empty and a full child), the arrows to the next stage, crown and flag.</summary>
    static GameObject StageSlotSample(StageUI stage)
    {
        GameObject go = Hidden("SlotSample", stage.transform);
        StageSlot slot = go.AddComponent<StageSlot>();
        slot.UImama = stage;
        Transform t = go.transform;
        slot.BG_on = Make("BG_on", t);
        slot.On_Sprites = new[] { Sprite("High", slot.BG_on.transform, "stage_clear_high_01_1"), Sprite("Low", slot.BG_on.transform, "stage_clear_low_01") };
        slot.BG_off = Make("BG_off", t);
        slot.Off_Sprites = new[] { Sprite("High", slot.BG_off.transform, "stage_lock_high_1"), Sprite("Low", slot.BG_off.transform, "stage_lock_low") };
        slot.BG_now = Make("BG_now", t);
        slot.Now_Sprites = new[] { Sprite("High", slot.BG_now.transform, "stage_play_high_1"), Sprite("Low", slot.BG_now.transform, "stage_play_low") };
        slot.stageLabel = Label("Label", t, "1");
        slot.starCon = Make("Stars", t, 0, -40);
        slot.stars = new GameObject[3];
        slot.StartSprites = new UISprite[3];
        for (int i = 0; i < 3; i++)
        {
            slot.stars[i] = Make("Star" + i, slot.starCon.transform, (i - 1) * 30, 0);
            slot.StartSprites[i] = Sprite("Empty", slot.stars[i].transform, "stage_star_empty_01");
            Sprite("Full", slot.stars[i].transform, "stage_star_full");
        }
        slot.leftArrow = Sprite("LeftArrow", t, "stage_arrow_left", -70, 0).gameObject;
        slot.rightArrow = Sprite("RightArrow", t, "stage_arrow_right", 70, 0).gameObject;
        slot.topArrow = Sprite("TopArrow", t, "stage_arrow_top", 0, 80).gameObject;
        slot.crownObject = Sprite("Crown", t, "icon_perfect_01", 0, 50).gameObject;
        slot.flagObject = Make("Flag", t, 0, 60);
        return go;
    }

    /// <summary>The PVP popup that TempStageSelector.Make_PVP_Popup clones under the popup
    /// parent.</summary>
    static GameObject PvpPopupPrefab()
    {
        GameObject root = Make("PVP_Popup");
        PVP_Popup p = root.AddComponent<PVP_Popup>();
        p.leagueLabel = Label("League", root.transform, "", 0, 200);
        p.betLabel = Label("Bet", root.transform, "", 0, 120);
        p.rewardLabel = Label("Reward", root.transform, "", 0, 60);
        p.entryLabel = Label("Entry", root.transform, "", 0, 0);
        p.flagLabel = Label("Flag", root.transform, "", 0, -60);
        return Prefab(root);
    }

    /// <summary>The flag choice popup of TempStageSelector.FlagSelectPopup.</summary>
    static GameObject FlagPopupPrefab()
    {
        GameObject root = Make("FlagPopup");
        root.AddComponent<PVP_FlagPopup>();
        Label("Flags", root.transform, "SelectFlag: us kr jp de fr br");
        return Prefab(root);
    }
}
