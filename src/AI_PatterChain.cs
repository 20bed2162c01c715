/*
 * Builds a chain of AI patterns for one league. The constructor first picks a random percentage
 * band from the league ID. It then draws _patternCount patterns at random from an index window of
 * the base pattern list. The read-only indexer, Count and LastIndex give access to the drawn list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public struct AI_PatterChain
{
	public int percentage;

    List<AI_Pattern> _patternList;

    int rangeMinimumIndex;
    int rangeMaximumIndex;

	public AI_PatterChain(int _patternCount, List<AI_Pattern> _baseAiPatterns, int _minIndex, int _maxIndex, int _leagueID)
	{
		// UnityEngine.Random.Range with int arguments excludes the maximum, so league 1 gives 40
		// to 50 and league 5 gives 80 to 90. Any unknown ID gets the league 1 band.
		switch(_leagueID)
		{
		case 1:
			percentage = UnityEngine.Random.Range(40,51);
			break;
		case 2:
			percentage = UnityEngine.Random.Range(50,61);
			break;
		case 3:
			percentage = UnityEngine.Random.Range(60,71);
			break;
		case 4:
			percentage = UnityEngine.Random.Range(70,81);
			break;
		case 5:
			percentage = UnityEngine.Random.Range(80,91);
			break;
		default:
			percentage = UnityEngine.Random.Range(40,51);
			break;
		}
		
		
		this.rangeMinimumIndex = _minIndex;
		this.rangeMaximumIndex = _maxIndex;
		
		this._patternList = new List<AI_Pattern>();
		
		int index = 0;
		for (int i = 0; i < _patternCount; ++i)
		{
			// The +1 makes _maxIndex inclusive. For example, min 2 and max 4 can pick 2, 3 or 4.
			// Picks may repeat, and a zero count leaves the list empty.
			index = UnityEngine.Random.Range(this.rangeMinimumIndex, this.rangeMaximumIndex + 1);
			this._patternList.Add(_baseAiPatterns[index]);
		}
	}

	public AI_Pattern this[int i]
	{
		get { return this._patternList[i]; }
	}

	public int Count
	{
		get { return this._patternList.Count; }
	}

	public int LastIndex
	{
		// This is -1 when the chain is empty.
		get { return this._patternList.Count - 1; }
	}

}
