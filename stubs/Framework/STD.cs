// Stands in for the maker's framework's settings singleton (STD.I): options and the playing stage,
// kept through Net_ST.I.LOADTEXT/SAVETEXT.
public class STD
{
    public static readonly STD I = new STD();

    public bool OPTION_BGM
    {
        get { return bool.Parse(Net_ST.I.LOADTEXT("OPTION_BGM", "true")); }
        set { Net_ST.I.SAVETEXT("OPTION_BGM", value.ToString()); }
    }

    public bool OPTION_FX
    {
        get { return bool.Parse(Net_ST.I.LOADTEXT("OPTION_FX", "true")); }
        set { Net_ST.I.SAVETEXT("OPTION_FX", value.ToString()); }
    }

    public string PLAYING_STAGE
    {
        get { return Net_ST.I.LOADTEXT("PLAYING_STAGE", "1"); }
        set { Net_ST.I.SAVETEXT("PLAYING_STAGE", value); }
    }

    public string m_myNick = "Player";
}
