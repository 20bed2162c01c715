/*
 * Holds the shared TrackingReport and a set of persisted counters. Each counter reads text through
 * Net_ST.I.LOADTEXT under its own key, with "0" passed as the second argument, and parses it to
 * int. Setting a counter saves its decimal string under the same key. An increment is therefore a
 * read-modify-write: AppOpenCount++ loads "4", parses 4 and saves "5".
 */
using UnityEngine;

public static class TrackingDataReport
{
    /// <summary>
    /// This is the one shared instance; TrackingComponent logs through it.
    /// </summary>
    public static TrackingReport Report = new TrackingReport();

    public static int AppOpenCount
    {
        // int.Parse throws FormatException if the loaded text is not an integer.
        get { return int.Parse(Net_ST.I.LOADTEXT("AppOpenCount", "0")); }
        set { Net_ST.I.SAVETEXT("AppOpenCount", value.ToString()); }
    }

    /// <summary>
    /// The play, item-use and ad counters below follow the same pattern, each stored under a key
    /// equal to its property name.
    /// </summary>
    public static int StagePlayCount
    {
        get { return int.Parse(Net_ST.I.LOADTEXT("StagePlayCount", "0")); }
        set { Net_ST.I.SAVETEXT("StagePlayCount", value.ToString()); }
    }

    public static int ClassicPlayCount
    {
        get { return int.Parse(Net_ST.I.LOADTEXT("ClassicPlayCount", "0")); }
        set { Net_ST.I.SAVETEXT("ClassicPlayCount", value.ToString()); }
    }

    public static int PvpPlayCount
    {
        get { return int.Parse(Net_ST.I.LOADTEXT("PvpPlayCount", "0")); }
        set { Net_ST.I.SAVETEXT("PvpPlayCount", value.ToString()); }
    }

    public static int UseHalfHpBlocksInStage
    {
        get { return int.Parse(Net_ST.I.LOADTEXT("UseHalfHpBlocksInStage", "0")); }
        set { Net_ST.I.SAVETEXT("UseHalfHpBlocksInStage", value.ToString()); }
    }

    public static int UseDoubleBallsInStage
    {
        get { return int.Parse(Net_ST.I.LOADTEXT("UseDoubleBallsInStage", "0")); }
        set { Net_ST.I.SAVETEXT("UseDoubleBallsInStage", value.ToString()); }
    }

    public static int UseUndoInStage
    {
        get { return int.Parse(Net_ST.I.LOADTEXT("UseUndoInStage", "0")); }
        set { Net_ST.I.SAVETEXT("UseUndoInStage", value.ToString()); }
    }

    public static int UseHalfHpBlocksInClassic
    {
        get { return int.Parse(Net_ST.I.LOADTEXT("UseHalfHpBlocksInClassic", "0")); }
        set 
        { 
            Net_ST.I.SAVETEXT("UseHalfHpBlocksInClassic", value.ToString());
            
        }
    }

    public static int UseDoubleBallsInClassic
    {
        get { return int.Parse(Net_ST.I.LOADTEXT("UseDoubleBallsInClassic", "0")); }
        set { Net_ST.I.SAVETEXT("UseDoubleBallsInClassic", value.ToString()); }
    }

    public static int UseUndoInClassic
    {
        get { return int.Parse(Net_ST.I.LOADTEXT("UseUndoInClassic", "0")); }
        set { Net_ST.I.SAVETEXT("UseUndoInClassic", value.ToString()); }
    }

    public static int TvRewardAd
    {
        get { return int.Parse(Net_ST.I.LOADTEXT("TvRewardAd", "0")); }
        set { Net_ST.I.SAVETEXT("TvRewardAd", value.ToString()); }
    }

    public static int InGameAirshipAd
    {
        get { return int.Parse(Net_ST.I.LOADTEXT("InGameAirshipAd", "0")); }
        set { Net_ST.I.SAVETEXT("InGameAirshipAd", value.ToString()); }
    }

    public static int PvpWaitingRoomAd
    {
        get { return int.Parse(Net_ST.I.LOADTEXT("PvpWaitingRoomAd", "0")); }
        set { Net_ST.I.SAVETEXT("PvpWaitingRoomAd", value.ToString()); }
    }
}
