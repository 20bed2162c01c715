/*
 * Holds the AI balance settings: a pattern change time, two counts, a list of base patterns, and
 * two dictionaries that map a string key to a pair of ints. Each part has its own flag that starts
 * false. Inited reports true only once all six flags have been set, so callers can wait until
 * every part has been filled before they use the data.
 */
using System.Collections.Generic;

public class AI_BalanceData
{
    public bool timeInited;
    public bool patternCountInited;
    public bool chainDataCountInited;
    public bool listInited;
    public bool rangeInited;
    public bool mapInited;

    public int PatternChangeTime;
    public int PatternCount;
    public int PatternChainDataCount;

    public List<AI_Pattern> PatternList;
    public Dictionary<string, KeyValuePair<int, int>> PatternRange;
    public Dictionary<string, KeyValuePair<int, int>> MapRange;

    public AI_BalanceData()
    {
        this.PatternChangeTime = 0;
        this.PatternCount = 0;
        this.PatternChainDataCount = 0;
        // MapRange is not assigned here, so it keeps the default of null like PatternRange until
        // it is filled in and mapInited is set.
        this.PatternList = null;
        this.PatternRange = null;

        this.timeInited = false;
        this.patternCountInited = false;
        this.chainDataCountInited = false;
        this.listInited = false;
        this.rangeInited = false;
        this.mapInited = false;
    }

    public bool Inited()
    {
        if (timeInited &&
            chainDataCountInited &&
            patternCountInited &&
            listInited &&
            rangeInited &&
            mapInited)
            return true;

        return false;
    }
}
