using UnityEngine;

/// <summary>
/// The game scene's two PVP sides: user1 is the player, user2 the opponent (the AI or the online
/// opponent). Registers itself with PVP_SystemSupport.
/// </summary>
public class PVP_UserDataManager : MonoBehaviour
{
	public PVP_UserInfo pvpUser1_Info;
	public PVP_UserInfo pvpUser2_Info;

	void Awake()
	{
		Singleton<PVP_SystemSupport>.Instance.UserDataManager = gameObject;
	}

	public void Init(bool isAI)
	{
		PVP_SystemSupport support = Singleton<PVP_SystemSupport>.Instance;
		MatchingDataInfo info = support.matchingData.info;
		pvpUser1_Info.Init(info.myData, support.AllBlockCount, PVP_UserInfo.Side.PLAYER);
		pvpUser2_Info.Init(info.EnemyData, support.AllBlockCount, isAI ? PVP_UserInfo.Side.AI : PVP_UserInfo.Side.ONLINE);
	}
}
