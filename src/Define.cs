using System;
using UnityEngine;

/// <summary>
/// StoreManager Definition
/// </summary>
public enum PublisherType
{
	Bidmotion,
	Darkhorse,
	Digitalfrog,
	Goodgames,
	Linevungle
}
internal interface IStoreManager
{
	#region check
	bool IsInitialized();

	bool IsLoaded();

	bool IsPurchaseEnabled();
	#endregion

	#region action
	void Init();

	void BuyItem(string productKey, Action<PaymentResult> resultAction = null);

	void Restore(Action<StoreRestoreResult> resultAction = null, Action<RestoreProductParam> restoreAction = null);

	bool CheckPurchased(string productKey);
	#endregion

	#region get
	string GetLocalizedPrice(string productKey);
	#endregion
}

/// <summary>
/// StringTable Define
/// </summary>
internal enum TABLE_LANG_INFO
{
	/// <summary>
	/// X_MAX_LENGTH must equal the member count of TABLE_LANG_X, which is 15 from KO to TH. Adding
	/// a language means raising it.
	/// </summary>
	X_MAX_LENGTH = 15,
	Y_MAX_LENGTH = 185
}
internal enum TABLE_LANG_X
{
	KO,
	EN,
	JA,
	ZH_CN,
	ZH_TW,
	PT,
	ES,
	DE,
	RU,
	AR,
	FR,
	ID,
	IT,
	VI,
	TH
}
internal enum TABLE_LANG_Y
{
	NAME = 0,
	S,
	/// <summary>
	/// E is 184, one less than Y_MAX_LENGTH (185), so it is the last valid row index. Keep it in
	/// step with Y_MAX_LENGTH if the table grows.
	/// </summary>
	E = 185 - 1
}
public enum MSG_TYPE
{
	DETECT_HACKING = -2,
	CONNECT_BREAK = -1,
	NONE = 0x0,
	SOCKET_DISCONNECT = 0x1,
	SOCKET_CONNECTING = 0x2,
	SOCKET_MSGREADY = 0x3,
	SOCKET_MSGWAITING = 0x4,
	SOCKET_TIMEOUT = 0x5,
	NOTICE_1 = 0x6,
	NOTICE_2 = 0x7,
	PUBLIC_VALUE = 0x8,
	JOIN = 0x9,
	LOGIN = 0xA,
	SOCIAL_LINK = 0xB,
	LOGIN_SOCIAL = 0xC,
	LOGIN_LOSTPASS = 0xD,
	LOGOUT = 0xE,
	FRIEND_CHECK = 0xF,
	VALUE_GET_NICK = 0x10,
	VALUE_GET = 0x11,
	VALUE_GET_SOCIAL = 0x12,
	VALUE_SET = 0x13,
	VALUE_ADD = 0x14,
	VALUE_APPEND = 0x15,
	ARRAY_VALUE_GET = 0x16,
	ARRAY_VALUE_SET = 0x17,
	RESET_TIME = 0x18,
	LOG_ADD = 0x19,
	LOG_Mid = 0x1A,
	LOG_MAX = 0x1B,
	LOG_PATTERN = 0x1C,
	PAKAGE_DB = 0x1D,
	PAKAGE_BUY = 0x1E,
	INVEN_DB = 0x1F,
	INVEN_NOW = 0x20,
	INVEN_MONEY = 0x21,
	INVEN_BUY = 0x22,
	INVEN_ADD = 0x23,
	INVEN_USE = 0x24,
	INVEN_SELL = 0x25,
	INVEN_DEL = 0x26,
	MAIL_SAND = 0x27,
	MAIL_LIST = 0x28,
	MAIL_GET = 0x29,
	MAIL_GET_PART = 0x2A,
	MAIL_READ = 0x2B,
	MAIL_DEL = 0x2C,
	MAIL_ADMIN = 0x2D,
	PUSH = 0x2E,
	FIND_ID = 0x2F,
	PARENT = 0x30,
	PAY_LOG = 0x31,
	/// <summary>
	/// 50 is written in decimal but equals 0x32, so it fills the gap between PAY_LOG and EXIST.
	/// These numbers are exchanged with the server, so existing values must not be renumbered.
	/// </summary>
	PAY_AD_LOG = 50,
	EXIST = 0x33,
	COUPON = 0x34,
	COUPON_GET = 0x35,
	RANK_INFO = 0x36,
	RANK_MY = 0x37,
	GACHA_MSG = 0x38,
	GACHA = 0x39,
	FRIEND_FIND = 0x3A,
	FRIEND_MY_LIST = 0x3B,
	FRIEND_SAND = 0x3C,
	FRIEND_REQ_LIST = 0x3D,
	FRIEND_MAX_ADD = 0x3E,
	FRIEND_ACCEPT = 0x3F,
	FRIEND_DENIED = 0x40,
	FRIEND_DELETE = 0x41,
	FRIEND_MSG = 0x42,
	PVP_ROOMS = 0x43,
	PVP_IN = 0x44,
	PVP_OUT = 0x45,
	PVP_END = 0x46,
	PVP_MSG = 0x47,
	OFFERWALL_VER = 0x48,
	OFFERWALL_LIST = 0x49,
	OFFERWALL_INSTALL = 0x4A,
	RAND_NICK = 0x4B,
	KILL_ME = 0x4C,
	/// <summary>
	/// 100 is 0x64, so SERVER_NOTFOUND at 0x65 follows it directly.
	/// </summary>
	SERVER_CONNECT = 100,
	SERVER_NOTFOUND = 0x65,
	SERVER_ALERT = 0x66,
	/// <summary>
	/// Server error codes start at 1000 (0x3E8). Values 1006 to 1009 are not defined, and
	/// SERVER_MSG_DB_MAINTENANCE is 1100.
	/// </summary>
	SERVER_MSG_BAD_CHUNK = 0x3E8,
	SERVER_MSG_TYPE_NOT_FOUND = 0x3E9,
	SERVER_MSG_EMPTY_PACKET = 0x3EA,
	SERVER_MSG_SERVER_BUSY = 0x3EB,
	SERVER_MSG_DUPLICATE_LOGIN = 0x3EC,
	SERVER_MSG_BLOCK_USER = 0x3ED,
	SERVER_MSG_FAIL = 0x3F2,
	SERVER_MSG_LOGIN_FIRST = 0x3F3,
	SERVER_MSG_REQ_INVALID_VAL = 0x3F4,
	SERVER_MSG_NOT_FOUND_ID = 0x3F5,
	SERVER_MSG_LOG_OUT_FIRST = 0x3F6,
	SERVER_MSG_ALREADY_USE_VAL = 0x3F7,
	SERVER_MSG_NO_PUSH_ID = 0x3F8,
	SERVER_MSG_NO_OS_TYPE = 0x3F9,
	SERVER_MSG_PASSWORD_WRONG = 0x3FA,
	SERVER_MSG_NO_TASK_PERMISSION = 0x3FB,
	SERVER_MSG_SOCIAL_TOKENS_EXPIRE = 0x3FC,
	SERVER_MSG_DB_MAINTENANCE = 0x44C
}
public enum PVP_SYSTEM_STATE
{
	NONE = 0x0,
	MATCHING = 0x1,
	BATTLE_READY = 0x2,
	BATTLE = 0x3,
	AI_BATTLE_READY = 0x4,
	AI_BATTLE = 0x5
}
public enum PriceType
{
	Type0 = 0x0,
	Type1 = 0x1,
	/// <summary>
	/// The values are 0, 1, 10 and 15, not a contiguous run, so they cannot be used as array
	/// indices.
	/// </summary>
	Type2 = 0xA,
	Type3 = 0xF
}
public enum OpenType
{
	None,
	Rating,
	StageClear,
	Buy,
	Lock
}
public struct MatchingDataInfo
{
	public MatchingUserData myData;
	public MatchingUserData EnemyData;
}
public enum G_STAR_BACK
{
	STAR_BACK__ANI_DESERT = 40001,
	/// <summary>
	/// ANI_BACK takes 40002 by implicit increment. The two SCRIPT members are set explicitly and
	/// sit outside that sequence.
	/// </summary>
	STAR_BACK__ANI_BACK,
	STAR_BACK__SCRIPT_sort = 1212291549,
	STAR_BACK__SCRIPT_backsize = -530928280
}
public struct TableData_Ball
{
	// 인덱스 - DB와 일치
	public int index;
	// 크기 - 타입
	public int size;
	// 디자인 - 타입
	public int design;
	// 색 - 타입
	public string color_stop;
	public string color_move;
	// 가격
	public int price;

	// 정수값(Int)으로 표현된 색을 Unity Color 타입으로 변환
	public Color prsColorStop;
	public Color prsColorMove;
}
public class TableData_Map
{
	// 인덱스 - DB와 일치           
	public int index;

	// 블록이 놓이기 시작하는 줄
	public int startLine;
	// 블록이 놓이는 끝 줄
	public int endLine;

	// 블록이 배치되는 정보 - 위치, 타입 체크
	public int[] blockConstell;
	/// <summary>
	/// 아이템이 배치 되는 정보 - 위치, 타입 체크
	/// </summary>
	public int[] itemConstell;
	/// <summary>
	/// 훼로크가 배치되는 정보 - 위치, 타입 체크
	/// </summary>
	public int[] herockConstell;

	/// <summary>
	/// 블록의 각 타입이 몇개씩 들어가는지에 대한 정보
	/// </summary>
	public int[] blockTypeList;
	/// <summary>
	/// 아이템의 각 타입이 몇개씩 들어가는지에 대한 정보
	/// </summary>
	public int[] itemTypeList;

	/// <summary>
	/// 블록 탑의 각 층들의 내구도
	/// </summary>
	public int[] blockLifePagoda;

	/// <summary>
	/// 반전형태 0비활성1활성
	/// </summary>
	public bool reverseBowl;

	/// <summary>
	/// 시작하는 공 위치
	/// </summary>
	public int firstBallPos;
	/// <summary>
	/// 공 수명
	/// </summary>
	public int ballLife;

	/// <summary>
	/// 테이블 툴에서 자동생성 한 것인지 체크
	/// </summary>
	public bool GeneratedByTool;
}
public struct TableData_MapSeed
{
	// 인덱스 - DB와 일치           
	public int index;

	// 블록이 놓이기 시작하는 줄
	public int startLine_Min;
	public int startLine_Max;
	// 블록이 놓이는 끝 줄
	public int endLine_Min;
	public int endLine_Max;

	// 블록이 배치되는 정보 - 위치, 타입 체크
	public int blockCount_Min;
	public int blockCount_Max;
	/// <summary>
	/// 아이템이 배치 되는 정보 - 위치, 타입 체크
	/// </summary>
	public int itemCount_Min;
	public int itemCount_Max;
	/// <summary>
	/// 훼로크가 배치되는 정보 - 위치, 타입 체크
	/// </summary>
	public int herockCount_Min;
	public int herockCount_Max;

	/// <summary>
	/// 반전형태 0비활성1활성
	/// </summary>
	public int reverseBowl_Min;
	public int reverseBowl_Max;

	/// <summary>
	/// 블록의 각 타입이 몇개씩 들어가는지에 대한 정보
	/// </summary>
	public string blockTypePie;
	/// <summary>
	/// 아이템의 각 타입이 몇개씩 들어가는지에 대한 정보
	/// </summary>
	public string itemTypePie;

	/// <summary>
	/// 블록 탑의 각 층들의 내구도
	/// </summary>
	public int blockLife_Min;
	public int blockLife_Max;

	/// <summary>
	/// 시작하는 공 위치
	/// </summary>
	public int firstBallPos_Min;
	public int firstBallPos_Max;
	/// <summary>
	/// 공 수명
	/// </summary>
	public int ballLife;
}
