/*
 * Holds game-wide enums and constants: block, item, quest and game-state kinds, league map lists,
 * grid geometry, timings, limits and storage keys. The constants are static readonly except
 * g_BallDelay, a plain static that can change at run time. The two Public_Ad properties hold no
 * value of their own; they read and write text through Net_ST storage.
 */
using UnityEngine;

//io설계에 관한 전역변수
internal struct GlobalDefines
{
    /// <summary>
    /// Cast to int and stored as a holder's kind; BallAdder sets ITEM.
    /// </summary>
    public enum g_HolderKind
    {
        NONE = 0,
        BLOCK,
        ITEM
    };

    public enum g_BlockKind
    {
        TETRA = 0,
        TRI_1,
        TRI_2,
        TRI_3,
        TRI_4,
        HIDE,
        TOOTH,
        BOMB_X,
        BOMB_Y,
        BOMB_CROSS,
        BOMB_BOX,
        UNBREAKABLE
    }

    public enum g_BlockType
    {
        NORMAL = 0, // 일반무늬
        SINGLES,    // 단일와이드용
        WAVE,       // 웨이브용
        BOSS        // 보스용
    }

    /// <summary>
    /// END, at 11, equals the number of members before it, NONE included.
    /// </summary>
    public enum g_FieldItem
    {
        NONE = 0,
        BEAM_X,
        BEAM_Y,
        BEAM_BOX,
        JUMP,
        STAR,
        DEAD,
        COPY,
        BOUNCE,
        BEAM_CROSS,
        RANDOMSHOT,
        END
    }


	public enum g_UseItem
	{
		NONE=0,
		FIVE,
		DOUBLE,
		ROLLUP,
		ALL,
		END
	}


    public enum g_QuestType
    {
        NONE = 0,
        GAME_PLAY,
        ALL_CLEAR,
        MOUSE,
        CLOUD,
        BEE,
        FISH,
        RAINBOW,
        WINDCATCHER,
        USE_SKILL,
        SOS,
        END
    }
    /// <summary>
    /// STOP is -1, so the other states start at 0. BallAdder compares the cast int with POPUP to
    /// pause its tween.
    /// </summary>
    public enum g_GameState
	{
        STOP = -1,
		WAIT=0,
		DRAG,
		SHOOT,
        OVER,
        POPUP
    };

    public enum g_SpecialWave
    {
        BASE = 0,
        RAINBOW,
        SHADOW,
        FACTORY,
        FROST
    }

    /// <summary>
    /// Each league lists its own map indexes, and no index appears in two leagues. The lists hold
    /// 11, 12, 12, 10 and 9 entries.
    /// </summary>
    public static readonly int[] MapIndex_League1 = { 1, 2, 3, 4, 5, 6, 7, 11, 14, 16, 21 };
    public static readonly int[] MapIndex_League2 = { 8, 9, 12, 13, 15, 17, 19, 22, 31, 47, 48, 49 };
    public static readonly int[] MapIndex_League3 = { 18, 23, 24, 26, 32, 38, 46, 52, 54, 71, 74, 75 };
    public static readonly int[] MapIndex_League4 = { 20, 27, 28, 29, 30, 33, 34, 39, 57, 66 };
    public static readonly int[] MapIndex_League5 = { 42, 45, 50, 51, 63, 64, 65, 76, 79 };
    public static readonly int BallCountLimit = 100;
    /// <summary>
    /// The six entries add up to 100.
    /// </summary>
    public static readonly int[] Percentage = { 3, 16, 26, 9, 12, 34 };

    public static int Public_Ad_CheckPoint 
    {
        // Stored as text with a default of 10; a saved value that is not an integer makes
        // int.Parse throw.
        get { return int.Parse(Net_ST.I.LOADTEXT("Public_Ad_CheckPoint", "10")); }
        set { Net_ST.I.SAVETEXT("Public_Ad_CheckPoint", value.ToString()); }
    }

    public static int Public_Ad_Round
    {
        get { return int.Parse(Net_ST.I.LOADTEXT("Public_Ad_Round", "8")); }
        set { Net_ST.I.SAVETEXT("Public_Ad_Round", value.ToString()); }
    }

#region 게임진행관련
    /// <summary>
    /// A cell's local position is (g_BlockStartX + col * g_BlockTermX, g_BlockStartY + row *
    /// g_BlockTermY). The negative Y term puts higher rows lower; e.g. column 10, row 10 is (325,
    /// -249).
    /// </summary>
    public static readonly int g_BlockStartX = -325;
    public static readonly int g_BlockStartY = 411;
    public static readonly int g_BlockTermX = 65;
    public static readonly int g_BlockTermY = -66;
    public static readonly float g_BlockScaleX = 62;
    public static readonly float g_BlockScaleY = 62;
    public static float g_BallDelay = 0.12f;
    public static readonly float g_BallSpeed = 400;
    public static readonly float g_BallScale = 2;

    public static readonly int g_EndLine = 12;
    public static readonly float g_AdAirshipReadyTime = 300;

    /// <summary>
    /// With 11 columns at a spacing of 65, the x positions run from -325 to 325, centred on 0.
    /// </summary>
    public static readonly int g_MapWidth = 11;
    public static readonly int g_MapHalfWidth = 6;
    public static readonly int g_MapHeight = 11;
    public static readonly int g_BlockColorType = 10;
    public static readonly int g_BlockSoundType = 7;
    public static readonly int g_ScoreBase = 10;

    public static readonly int RatingPointBase1 = 1200;
    public static readonly int RatingPointBase2 = 1210;

    public static readonly int StageClearBase = 1;

    public static readonly string PVP_ArenaID = "arena 1";
    public static readonly string PVP_ArenaID_Test = "test_arena";

#endregion
    public static readonly float TimeLimitBase = 180; // 대전 타임어택 판수

    public static readonly float g_BallParentY = -406;
    public static readonly float g_BallBaseSize = 20;
    public static readonly float g_WaveSpeed = 300;
    /// <summary>
    /// BallAdder's moves last this long regardless of distance.
    /// </summary>
    public static readonly float g_WaveTime = 0.343f;

    public static readonly int g_GiftGaugeValue = 15;
    public static readonly float g_BeamSpeed = 2;

    public static readonly float g_FieldItemChance = 50;

    public static readonly int g_MapSlotPerLine = 5; // 보물지도 슬롯 5개
    public static readonly int g_MapScrollWatch = 8;
    public static readonly int g_MapSlotTermX = 140;
    public static readonly int g_MapSlotTermY = -160;

    /// <summary>
    /// Storage keys whose saved text SkillGuid parses as a bool.
    /// </summary>
    public static readonly string g_ItemDoubleSaveTarget = "DoubleBall";
    public static readonly string g_ItemHalfSaveTarget = "HpHalf";
    /// <summary>
    /// SkillGuid considers a guide on each nonzero multiple of 15 turns and shows it for 3 seconds.
    /// </summary>
    public static readonly int g_SkillGuidTurn = 15;
    public static readonly float g_SkillGuidTime = 3;

    public static readonly float g_CollapseSoundTimeTerm = 0.1f;

    public static readonly float g_AngleLimit=7;
    public static readonly float g_DeadAngle = 90;

    /// <summary>
    /// About (0.61, 1, 0) in 0-to-1 RGB.
    /// </summary>
    public static readonly Color g_CopyBallColor = new Color(156f/255f,1,0);
    public static readonly float g_AnchorFinger = 10;
    public static readonly float g_AnchorLockTime = 1.25f;

    public static readonly int g_UpgradeBallMax = 10;
    public static readonly int g_UpgradeBeamXMax = 10;
    public static readonly int g_UpgradeBeamYMax = 10;
    public static readonly int g_UpgradeBeamCrossMax = 10;

    /// <summary>
    /// HighDupler adds one background copy for every 400 units the screen height reaches beyond
    /// this value; e.g. a screen 2000 high gets two copies, at loop values 1280 and 1680.
    /// </summary>
    public static readonly int g_FixedHeight = 1280; //반응형 UI를 위해
    public static readonly float g_EsacpeTerm = 10; //블럭에서 탈출을 시켜줄 기준라운드
    public static readonly int VideoAdReward = 30;


    public static readonly int g_CatraGachaMax = 24;
    public static readonly int g_CatraQuestMax = 12;
    /// <summary>
    /// Equals the gacha and quest maxima together, 24 + 12.
    /// </summary>
    public static readonly int g_CatraAllMax = 36;

    public static readonly int g_BallKindCount = 36;// 도감에 보이는 볼 종류 
    /// <summary>
    /// With 36 kinds starting at 14, the indexes run from 14 to 49.
    /// </summary>
    public static readonly int g_BallBaseIdx = 14; // 도감에 첫번째 볼은 14번이다.

    public static readonly int g_BossTerm = 30; //가루의 주기
    public static readonly float g_FireworkDelay = 1.0f;

    public static readonly float g_OneWatchTime = 600f; //10분
    public static readonly float g_FastWallFirst = 5f;
    public static readonly float g_FirstSpeed = 1.0f;

    public static readonly float g_FastWallSecond = 10f;
    public static readonly float g_SecondSpeed = 2.0f;

    public static readonly int g_GameItemPrice = 80;
    public static readonly float g_GoldenValue = 210f;
    public static readonly float g_GoldenLimit = 18f;

}
