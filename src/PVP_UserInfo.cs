using System.Collections;
using UnityEngine;

/// <summary>
/// One side of a duel with its nick, blocks left and balls left. The player's blocks fall as its
/// blocks break (Block.BeforeDestroy) and its balls with each shot; the AI's fall by the
/// AI_PatterChain; the online opponent's come from the server (PVP_EventManager.Event).
/// </summary>
public class PVP_UserInfo : MonoBehaviour
{
	public enum Side { PLAYER, AI, ONLINE }

	public UILabel nickLabel;
	public UILabel blockCountLabel;
	public UILabel ballCountLabel;

	public Side side;
	public int currentBlockCount = 0;
	public int ballCount = 0;
	public bool turnEnd = false;

	private Coroutine _blockCountCoroutine = null;
	private Coroutine _ballCountCoroutine = null;

	public void Init(MatchingUserData data, int blockCount, Side _side)
	{
		gameObject.SetActive(true);
		side = _side;
		nickLabel.text = data.nick;
		currentBlockCount = blockCount;
		turnEnd = false;
		blockCountLabel.text = currentBlockCount.ToString();
	}

	public void CountStart()
	{
		_blockCountCoroutine = StartCoroutine(side == Side.AI ? AI_BlockCount() : BlockCount());
		if(side == Side.PLAYER)
			_ballCountCoroutine = StartCoroutine(BallCount());
		else if(side == Side.AI)
			_ballCountCoroutine = StartCoroutine(AI_BallCount());
	}

	public void UpdateBallCountLabel(int count)
	{
		ballCount = count;
		ballCountLabel.text = ballCount.ToString();
	}

	public void StopBlockCountCoroutine()
	{
		if(_blockCountCoroutine == null)	return;
		StopCoroutine(_blockCountCoroutine);
		_blockCountCoroutine = null;
	}

	public void StopBallCountCoroutine()
	{
		if(_ballCountCoroutine == null)	return;
		StopCoroutine(_ballCountCoroutine);
		_ballCountCoroutine = null;
	}

	/// <summary>
	/// Shows the count; the player's side also tells the server when its counts change.
	/// </summary>
	private IEnumerator BlockCount()
	{
		string sent = string.Empty;
		while(true)
		{
			yield return null;
			blockCountLabel.text = currentBlockCount.ToString();
			string counts = currentBlockCount + "|" + ballCount + "|" + turnEnd;
			if(side == Side.PLAYER && counts != sent)
			{
				Singleton<PVP_SystemSupport>.Instance.eventManager.SendCount(currentBlockCount, ballCount, turnEnd);
				sent = counts;
			}
		}
	}

	/// <summary>
	/// A shot takes a ball; the turn is over once no ball (or no block) is left and the balls are back.
	/// </summary>
	private IEnumerator BallCount()
	{
		int lastState = Singleton<BallManager>.Instance.GameState;
		while(!turnEnd)
		{
			yield return null;
			int state = Singleton<BallManager>.Instance.GameState;
			if(state == (int)GlobalDefines.g_GameState.SHOOT && lastState != state)
				UpdateBallCountLabel(ballCount - 1);
			if(state != (int)GlobalDefines.g_GameState.SHOOT && (ballCount <= 0 || currentBlockCount <= 0))
				turnEnd = true;
			lastState = state;
		}
	}

	/// <summary>
	/// Each pattern of the chain lasts PatternChangeTime seconds; every decreaseDelay seconds it
	/// breaks destroyBlockValue blocks, until the chain's percentage of the blocks is broken.
	/// </summary>
	private IEnumerator AI_BlockCount()
	{
		PVP_SystemSupport support = Singleton<PVP_SystemSupport>.Instance;
		AI_PatterChain chain = support.PatternChain;
		float changeTime = support.BalanceData.PatternChangeTime;
		int allBlocks = support.AllBlockCount;
		int floor = allBlocks - Mathf.RoundToInt(allBlocks * chain.percentage / 100f);
		float broken = 0f;
		float time = 0f;
		float nextBreak = chain[0].decreaseDelay;
		while(time < chain.Count * changeTime)
		{
			blockCountLabel.text = currentBlockCount.ToString();
			yield return null;
			time += Time.deltaTime;
			if(time >= nextBreak)
			{
				AI_Pattern pattern = chain[Mathf.Min((int)(time / changeTime), chain.LastIndex)];
				broken += pattern.destroyBlockValue;
				nextBreak += pattern.decreaseDelay;
				currentBlockCount = Mathf.Max(floor, allBlocks - (int)broken);
			}
		}
		blockCountLabel.text = currentBlockCount.ToString();
	}

	/// <summary>
	/// The AI's balls run out evenly over its chain; then its turn is over.
	/// </summary>
	private IEnumerator AI_BallCount()
	{
		PVP_SystemSupport support = Singleton<PVP_SystemSupport>.Instance;
		float total = support.PatternChain.Count * support.BalanceData.PatternChangeTime;
		float time = 0f;
		yield return null;
		int balls = ballCount;
		while(time < total)
		{
			time += Time.deltaTime;
			UpdateBallCountLabel(Mathf.CeilToInt(balls * (1f - time / total)));
			yield return null;
		}
		turnEnd = true;
	}
}
