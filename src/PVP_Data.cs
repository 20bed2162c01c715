using System.Collections.Generic;

public enum PVP_RESULT
{
	win,
	lost,
	draw
}

/// <summary>
/// One side of a match: nick, flag and PVP score as the server gives them.
/// </summary>
public class MatchingUserData
{
	public string nick;
	public string flag;
	public string score;

	public MatchingUserData(string _nick, string _flag, string _score)
	{
		nick = _nick;
		flag = _flag;
		score = _score;
	}
}

/// <summary>
/// The two sides of the current match.
/// </summary>
public class MatchingData
{
	public MatchingDataInfo info;

	public void Init(MatchingUserData user1, MatchingUserData user2)
	{
		info.myData = user1;
		info.EnemyData = user2;
	}
}

/// <summary>
/// The entry data: entry conditions, bets and rewards by name.
/// </summary>
public class EntryBalanceData
{
	public Dictionary<string, int> EntryDictionary;
	public Dictionary<string, int> PriceDictionary;
	public Dictionary<string, int> RewardDictionary;

	public bool Inited()
	{
		return EntryDictionary != null && PriceDictionary != null && RewardDictionary != null;
	}
}
