// Stands in for the maker's framework's PVP battle info (Net_ST.I.PVP_INFO).
public class NetBattle
{
    public enum PVP_STATE { OFF, MATCHING, BATTLE }

    public PVP_STATE STATE = PVP_STATE.OFF;
    public string m_ME_score = "1200";
    public string m_ENEMY_nick = string.Empty;
    public string m_ENEMY_score = string.Empty;
    public string m_ENEMY_moreinfo = string.Empty;
}
