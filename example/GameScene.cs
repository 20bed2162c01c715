// GameScene_stage: the field (blocks, field items, balls, walls, floor, aim line) in world units,
// where 1 NGUI pixel is 0.01 unit, the background, and the in-game UI (GameScene.Popups.cs holds
// the popups). SupportChecker starts it.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Builds in dependency order. The popups come first, because the block support, ball manager
    /// and HUD take references into them. The block support comes before the ball manager, which
    /// looks up its AdderTweenMark. The arrow liner is made before CoreParts, which deactivates it.
    /// </summary>
    static void BuildGameScene()
    {
        Camera cam = MakeCamera(6.4f);

        Transform ui = Make("UI Root").transform;
        UIWidget screen = ScreenWidget(ui);
        PopupParent popPa = GamePopups(ui);

        Background(cam, screen);

        // The field: NGUI pixels -> world units. Blocks and items sit at
        // g_BlockStart + map * g_BlockTerm in the supports' local pixels.
        Transform field = Make("Field").transform;
        // Scale 0.01 turns the field's local pixels into world units: the right wall at x 400 ends
        // up at world x 4.
        field.localScale = new Vector3(0.01f, 0.01f, 1);
        BlockSupport blocks = MakeBlockSupport(field, ui, popPa);
        FieldItemSupport items = MakeFieldItemSupport(field);
        Walls(field);

        // The ball manager's object is the ball parent: its local y = 0 is the floor line where
        // Ball.DownTrigger puts a landed ball, and the launch point lies on it.
        BallManager balls = Make<BallManager>("BallManager", field, 0, GlobalDefines.g_BallParentY);
        balls.arrowLiner = MakeArrowLiner(balls.transform);
        // These Find calls depend on the exact child names AdderTweenMark, ContinueUI and
        // ItemUseUI. A missing name gives null, and reading .gameObject from it throws.
        balls.adderTweenMark = blocks.transform.Find("AdderTweenMark").gameObject;
        balls.continuePopup = popPa.transform.Find("ContinueUI").gameObject;
        balls.itemPanel = popPa.transform.Find("ItemUseUI").gameObject;
        CoreParts(balls, popPa);

        Hud(ui, popPa, balls);
        PvpHud(ui, popPa);

        // SupportChecker is a root object, outside the field and the UI, and it gets the three
        // supports built above.
        SupportChecker checker = Make<SupportChecker>("SupportChecker");
        checker.blockSupport = blocks;
        checker.fieldItemSupport = items;
        checker.ballManager = balls;
    }

    static void Background(Camera cam, UIWidget screen)
    {
        Transform bgRoot = Make("Background").transform;
        bgRoot.localPosition = new Vector3(0, 0, 10);
        GameObject bg = Make("BGCollecter", bgRoot);
        BGCollecter c = bg.AddComponent<BGCollecter>();
        c.Renderer = bg.AddComponent<SpriteRenderer>();
        // The BGM source: BGCollecter takes it (m_target) on Start.
        bg.AddComponent<AudioSource>();
        // Each mode has its own list of backgrounds: two for classic, two for stage and one for
        // PVP.
        c.classicBackgrounds = Arts("bg_classic_01", "bg_classic_02");
        c.stageBackgrounds = Arts("bg_stage_01", "bg_stage_02");
        c.pvpBackgrounds = Arts("bg_pvp_01");
        c.ingameCam = cam;
        c.screenWidget = screen;

        HighDupler high = Make<HighDupler>("HighDupler", bgRoot);
        high.ScreenWidget = screen;
        // HighDupler gets the same screen widget as BGCollecter, and its sample renderer uses the
        // bg_extend art.
        high.Sample = Renderer("Sample", high.transform, "bg_extend").gameObject;
    }

    static BlockSupport MakeBlockSupport(Transform field, Transform ui, PopupParent popPa)
    {
        BlockSupport s = Make<BlockSupport>("BlockSupport", field);
        s.holderSample = BlockHolderSample();
        s.adderSample = BallAdderSample();
        // The four beam samples get no components here before Prefab.
        s.beamSample = Prefab(Make("Beam"));
        s.beamoxSample = Prefab(Make("BeamBox"));
        s.beamExSample = Prefab(Make("BeamEx"));
        s.beamExBoxSample = Prefab(Make("BeamExBox"));
        s.bellSample = Prefab(Make<AudioSource>("Bell").gameObject);
        s.boomSample = FloatingTextSample("Boom", "");
        s.ExplosionSample = ExplosionSample();

        // Makes one block sample per g_BlockKind name, in the order GetNames returns, which is
        // sorted by the enum's values. BlockSample picks the component from the name.
        string[] kinds = System.Enum.GetNames<GlobalDefines.g_BlockKind>();
        s.blockSamples = new GameObject[kinds.Length];
        for (int k = 0; k < kinds.Length; k++) s.blockSamples[k] = BlockSample(kinds[k]);

        // Eleven colors: color1 to color10, then colorDouble last.
        s.stepColor = new[] { BlockColorSetter.color1, BlockColorSetter.color2, BlockColorSetter.color3, BlockColorSetter.color4,
            BlockColorSetter.color5, BlockColorSetter.color6, BlockColorSetter.color7, BlockColorSetter.color8,
            BlockColorSetter.color9, BlockColorSetter.color10, BlockColorSetter.colorDouble };
        s.triSprite = Arts("block_tri_1", "block_tri_2", "block_tri_3", "block_tri_4");
        // Index i holds bell_(i+1), so index 0 is bell_1 and index 7 is bell_8.
        s.blockBells = new AudioClip[8];
        for (int i = 0; i < s.blockBells.Length; i++) s.blockBells[i] = Clip("bell_" + (i + 1));

        s.scoreText = Label("ScoreText", ui, "0", 0, 560);
        s.clearInfoObject = InfoObject("ClearInfo", ui);
        s.waveInfoObject = InfoObject("WaveInfo", ui);
        s.StageInfoObject = InfoObject("StageInfo", ui);
        s.clearEffect = Hidden("ClearEffect", ui);
        // This is the same object as PopupParent's m_StageClearPopup, so GamePopups has to run
        // first.
        s.clearStagePopup = popPa.m_StageClearPopup;
        // Ball adders turn with this shared tween (BlockManager.AdderTweenMarkObject).
        Make<TweenRotation>("AdderTweenMark", s.transform);
        return s;
    }

    static GameObject InfoObject(string name, Transform ui)
    {
        // A holder with a single label child named Label.
        GameObject go = Hidden(name, ui);
        Label("Label", go.transform);
        return go;
    }

    /// <summary>The block holder: it keeps the HP and holds the block of its kind.</summary>
    static GameObject BlockHolderSample()
    {
        BlockHolder h = Make<BlockHolder>("BlockHolder");
        // The HP is drawn by a TextMesh on a child named HP, not by an NGUI label.
        h.hpLabel = Make<TextMesh>("HP", h.transform);
        return Prefab(h.gameObject);
    }

    /// <summary>A block of one kind: its collider, and the sprite, white flash and damage
    /// layers on children.</summary>
    static GameObject BlockSample(string kind)
    {
        GameObject go = Make("Block_" + kind);
        // The collider is a one-unit square in the block's local space.
        go.AddComponent<BoxCollider2D>().size = Vector2.one;
        Block b;
        // Exact names pick HideBlock, ToothBlock and UnBreakableBlock, and any name starting with
        // BOMB_ picks BombBlock. A name that matches none gets the plain Block.
        if (kind == "HIDE") b = go.AddComponent<HideBlock>();
        else if (kind == "TOOTH") b = go.AddComponent<ToothBlock>();
        else if (kind.StartsWith("BOMB_")) b = go.AddComponent<BombBlock>();
        else if (kind == "UNBREAKABLE") b = go.AddComponent<UnBreakableBlock>();
        else b = go.AddComponent<Block>();   // TETRA, TRI_1..4 (triangles take BlockManager.triSprite)
        // The art name is the kind in lower case, so TRI_1 gives block_tri_1.
        string art = "block_" + kind.ToLower();
        b.ownSprite = Renderer("Sprite", go.transform, art);
        b.whiteBail = Renderer("White", go.transform, "block_white");
        // The white and alpha layers start at alpha 0, so only the main sprite shows at first.
        b.whiteBail.color = new Color(1, 1, 1, 0);
        b.alphaLayer = Renderer("Alpha", go.transform, "block_white");
        b.alphaLayer.color = new Color(1, 1, 1, 0);
        return Prefab(go);
    }

    static GameObject BallAdderSample()
    {
        GameObject go = Make("BallAdder");
        CircleCollider2D c = go.AddComponent<CircleCollider2D>();
        c.isTrigger = true;
        // A trigger of radius 0.3, so balls pass through it. This is the same size as the field
        // items' triggers.
        c.radius = 0.3f;
        go.AddComponent<UIPlaySound>();
        go.AddComponent<TweenRotation>();
        BallAdder adder = go.AddComponent<BallAdder>();
        adder.effectSample = FloatingTextSample("PlusBall", "+1");
        return Prefab(go);
    }

    /// <summary>Rising text that ends itself (boomDestroy over a TextMesh).</summary>
    static GameObject FloatingTextSample(string name, string text)
    {
        GameObject go = Make(name);
        boomDestroy boom = go.AddComponent<boomDestroy>();
        GameObject label = Make("Text", go.transform);
        boom.floLabel = label.AddComponent<TextMesh>();
        boom.floLabel.text = text;
        label.AddComponent<MeshRenderer>();
        // The two samples built here, Boom and PlusBall, share deadLine 1 and differ only in name
        // and text.
        boom.deadLine = 1f;
        return Prefab(go);
    }

    static GameObject ExplosionSample()
    {
        GameObject go = Make("Explosion");
        BombExplosionEffect e = go.AddComponent<BombExplosionEffect>();
        e.EffectRenderer = go.AddComponent<SpriteRenderer>();
        // The six explosion frames are listed in order, explosion_1 to explosion_6.
        e.EffectSprites = Arts("explosion_1", "explosion_2", "explosion_3", "explosion_4", "explosion_5", "explosion_6");
        return Prefab(go);
    }

    static FieldItemSupport MakeFieldItemSupport(Transform field)
    {
        FieldItemSupport s = Make<FieldItemSupport>("FieldItemSupport", field);
        // Samples[k] is the item of g_FieldItem k (END excepted); NONE is a plain placeholder.
        s.Samples = new List<GameObject>();
        foreach (string kind in System.Enum.GetNames<GlobalDefines.g_FieldItem>())
            if (kind != "END") s.Samples.Add(FieldItemSample(kind, s.Samples.Count));
        s.holderSample = Prefab(Make<ItemHolder>("ItemHolder").gameObject);
        s.starEffectSample = Prefab(Make<StarEffect>("StarEffect").gameObject);
        // The star label is made with no parent and turned straight into a prefab.
        s.starLabelSample = Prefab(Label("StarLabel", null, "+1").gameObject);
        return s;
    }

    /// <summary>A field item: a trigger that the balls pass through, with its sound.</summary>
    static GameObject ItemSample<T>(string name) where T : FieldItem
    {
        GameObject go = Make(name);
        CircleCollider2D c = go.AddComponent<CircleCollider2D>();
        c.isTrigger = true;
        c.radius = 0.3f;
        go.AddComponent<UIPlaySound>();
        go.AddComponent<T>();
        // Returns the object without Prefab, so FieldItemSample can add the star's tweens before
        // wrapping it.
        return go;
    }

    static GameObject FieldItemSample(string kind, int value)
    {
        string name = "Item_" + kind;
        GameObject go;
        switch (kind)
        {
            // The four beam kinds share BeamItem and differ only in kind.
            case "BEAM_X": case "BEAM_Y": case "BEAM_BOX": case "BEAM_CROSS":
                go = ItemSample<BeamItem>(name);
                go.GetComponent<BeamItem>().kind = value;   // EraseLine reads the g_FieldItem value
                break;
            case "JUMP": go = ItemSample<JumpItem>(name); break;
            case "STAR":
                go = ItemSample<StarItem>(name);
                StarItem star = go.GetComponent<StarItem>();
                star.ownTween = go.AddComponent<TweenRotation>();
                star.tweenScale = go.AddComponent<TweenScale>();
                break;
            case "DEAD": go = ItemSample<DeadItem>(name); break;
            case "COPY": go = ItemSample<CopyItem>(name); break;
            case "BOUNCE": go = ItemSample<BounceItem>(name); break;
            case "RANDOMSHOT": go = ItemSample<RandomShotItem>(name); break;
            // Any name not listed gets the base FieldItem.
            default: go = ItemSample<FieldItem>(name); break;
        }
        return Prefab(go);
    }

    /// <summary>Walls on layer "Wall" (the aim line's cast stops at them) and the floor
    /// (CatchGrass) around the field, in the field's local pixels.</summary>
    static void Walls(Transform field)
    {
        // In field pixels, the side walls' inner faces are at x ±360 (400 minus half of 80), the
        // top wall's at y 445 and the floor's top face at y -440. In world units that is ±3.6,
        // 4.45 and -4.4.
        Wall("WallLeft", field, -400, 0, 80, 1800);
        Wall("WallRight", field, 400, 0, 80, 1800);
        Wall("WallTop", field, 0, 485, 880, 80);
        // The floor gets no layer here, unlike the walls.
        GameObject floor = Make("Floor", field, 0, -480);
        floor.AddComponent<BoxCollider2D>().size = new Vector2(880, 80);
        floor.AddComponent<CatchGrass>();
    }

    static void Wall(string name, Transform field, float x, float y, float w, float h)
    {
        GameObject go = Make(name, field, x, y);
        go.layer = LayerMask.NameToLayer("Wall");
        go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
    }

    /// <summary>The aim line at the launch point, in world units (scale 1): the cap where the
    /// aim meets a wall, and the dotted main and bounce lines.</summary>
    static ArrowLiner MakeArrowLiner(Transform ballParent)
    {
        ArrowLiner liner = Make<ArrowLiner>("ArrowLiner", ballParent);
        liner.transform.localScale = new Vector3(100, 100, 1);
        liner.CapSample = Prefab(Renderer("Cap", null, "ball_cap").gameObject);
        // One dot prefab serves both the main line and the sub line.
        GameObject dot = Prefab(Renderer("Dot", null, "aim_dot").gameObject);
        liner.mainLine = Make<ObjectParade>("MainLine", liner.transform);
        liner.mainLine.dotSample = dot;
        liner.subLine = Make<ObjectParade>("SubLine", liner.transform);
        liner.subLine.dotSample = dot;
        return liner;
    }

    /// <summary>The in-game UI: shoot/wait buttons, warning, best score, gems, skill hints, the
    /// ball shop button and the stage roller.</summary>
    static void Hud(Transform ui, PopupParent popPa, BallManager balls)
    {
        ButtonUI b = Make<ButtonUI>("ButtonUI", ui, 0, -560);
        b.WaitUI = Make("WaitUI", b.transform);
        b.shootBar = Sprite("ShootBar", b.WaitUI.transform, "shoot_bar").gameObject;
        // The surrender button and the accel button both sit at x 250, one in WaitUI and the other
        // in ShootUI.
        b.surrenderButton_WaitUI = Hidden("SurrenderButton", b.WaitUI.transform, 250, 0);
        b.waitingTextObject = Label("WaitingText", b.WaitUI.transform, "Waiting").gameObject;
        // The waiting text starts inactive, and so do the warning's animation and back below.
        b.waitingTextObject.SetActive(false);
        b.ShootUI = Hidden("ShootUI", b.transform);
        Transform accel = Make("AccelButton", b.ShootUI.transform, 250, 0).transform;
        b.AccelIconSprite1 = Sprite("Icon1", accel, "accel_off");
        b.AccelIconSprite2 = Sprite("Icon2", accel, "accel_on");
        b.AccelButtonEffect = Hidden("AccelEffect", accel);

        WarnUI warn = Make<WarnUI>("WarnUI", ui);
        warn.ownAni = Make<AF_SPRITE_ANI>("WarnAni", warn.transform);
        warn.ownAni.gameObject.SetActive(false);
        warn.WarnBack = Sprite("WarnBack", warn.transform, "warn_back").gameObject;
        warn.WarnBack.SetActive(false);

        BestScoreLabel best = Make<BestScoreLabel>("BestScoreLabel", ui, 250, 560);
        best.Label = Label("Label", best.transform);

        StarUI star = Make<StarUI>("StarUI", ui, -250, 600);
        star.starText = Label("Label", star.transform);
        star.PopPa = popPa;
        // PopupParent also keeps the StarUI object, the one the airship's reward stars fly to.
        popPa.StarUI = star.gameObject;

        // The two skill guides sit at x -100 and 100, at y -480.
        SkillGuide("SkillGuid_Double", ui, SkillGuid.SkillType.DOUBLE, -100);
        SkillGuide("SkillGuid_Half", ui, SkillGuid.SkillType.HP_HALF, 100);

        InGameBallButton ballButton = Make<InGameBallButton>("InGameBallButton", ui, -300, -600);
        ballButton.PopPa = popPa;
        // The ball count label is a child of the ball button, but BallManager owns it.
        balls.ballCountLabel = Label("BallCount", ballButton.transform);
        Make<StageRoller>("StageRoller", ui, 300, 600);
    }

    /// <summary>PVP: the screens, the server link, the clock and the two sides (hidden until a
    /// duel). They register with PVP_SystemSupport.</summary>
    static void PvpHud(Transform ui, PopupParent popPa)
    {
        Make<PVP_SystemUI>("PVP_SystemUI", ui).PopupParent = popPa.transform;
        Make<PVP_EventManager>("PVP_EventManager", ui);
        PVP_Timer timer = Make<PVP_Timer>("PVP_Timer", ui, 0, 520);
        timer.timeLabel = Label("Time", timer.transform);
        // The clock's label starts inactive.
        timer.timeLabel.gameObject.SetActive(false);
        PVP_UserDataManager users = Make<PVP_UserDataManager>("PVP_UserDataManager", ui);
        // The two sides sit at x -200 and 200, at y 480, and PvpSide leaves each one inactive.
        users.pvpUser1_Info = PvpSide("PVP_User1", users.transform, -200);
        users.pvpUser2_Info = PvpSide("PVP_User2", users.transform, 200);
    }

    static PVP_UserInfo PvpSide(string name, Transform parent, float x)
    {
        PVP_UserInfo u = Make<PVP_UserInfo>(name, parent, x, 480);
        // The nick sits 40 above, the block count at 0 and the ball count 40 below, in the side's
        // local pixels.
        u.nickLabel = Label("Nick", u.transform, "", 0, 40);
        u.blockCountLabel = Label("Blocks", u.transform);
        u.ballCountLabel = Label("Balls", u.transform, "", 0, -40);
        u.gameObject.SetActive(false);
        return u;
    }

    static void SkillGuide(string name, Transform ui, SkillGuid.SkillType type, float x)
    {
        SkillGuid g = Make<SkillGuid>(name, ui, x, -480);
        g.Type = type;
        // DOUBLE gets the doubling text and any other type gets the halving text. GuidObject is
        // passed to Set by its name as a string.
        Set(g, "GuidObject", Label("Guid", g.transform, type == SkillGuid.SkillType.DOUBLE ? "Double the balls!" : "Halve the blocks!").gameObject);
    }
}
