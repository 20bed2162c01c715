// Stands in for the game's server, PVP part: the matching and the duel's messages.
// The smallest server that lets a duel run: when PvpOpponent is on (the GAME_PVP_OPPONENT=1
// setting, or a test), a stand-in opponent answers the matching and stays in the duel without a
// shot: it answers each CONNECT with its own, and the player's first COUNT with its own (the same
// blocks, no balls, its turn over). The server takes the player's messages (kept in PvpReceived),
// answers a result with the score message and keeps the player's PVP score in the save file.
// With PvpOpponent off (the default) nobody answers, so the game pairs the player with its AI.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Net_ST
{
    public bool PvpOpponent = System.Environment.GetEnvironmentVariable("GAME_PVP_OPPONENT") == "1";
    /// <summary>The player's messages as the server got them.</summary>
    public List<string> PvpReceived = new List<string>();
    /// <summary>A test sets it: the opponent then sends nothing after the matching.</summary>
    public bool PvpOpponentSilent;
    bool _opponentCounted;

    /// <summary>Asks for an opponent; one answers (PVP_IN) a second later when PvpOpponent is on.</summary>
    public void Call_PVP_IN(MonoBehaviour_Event sender)
    {
        if (!PvpOpponent) return;
        _opponentCounted = false;
        PVP_INFO.m_ENEMY_nick = "Rival";
        PVP_INFO.m_ENEMY_score = "1250";
        PVP_INFO.m_ENEMY_moreinfo = "kr";
        Reply(sender, 1f, "PVP_IN", string.Empty);
    }

    /// <summary>
    /// A message from the player. The opponent answers CONNECT with CONNECT, and the first
    /// "COUNT|blocks|balls|turnEnd" with "COUNT|blocks|0|1". "RESULT|win" (or lost, draw) is
    /// answered with PVP_END "result|score,change": the player's PVP score moves by 15 for a win or a
    /// loss and is saved.
    /// </summary>
    public void Call_PVP_MSG(MonoBehaviour_Event sender, string msg)
    {
        PvpReceived.Add(msg);
        if (msg == "CONNECT" && !PvpOpponentSilent)
            Reply(sender, 0f, "PVP_MSG", "CONNECT");
        if (msg.StartsWith("COUNT|") && !PvpOpponentSilent && !_opponentCounted)
        {
            _opponentCounted = true;
            Reply(sender, 0f, "PVP_MSG", "COUNT|" + msg.Split('|')[1] + "|0|1");
        }
        if (!msg.StartsWith("RESULT|")) return;
        string result = msg.Substring(7);
        int change = result == "win" ? 15 : result == "lost" ? -15 : 0;
        PVP_INFO.m_ME_score = (int.Parse(PVP_INFO.m_ME_score) + change).ToString();
        SAVETEXT("PVP_SCORE", PVP_INFO.m_ME_score);
        Reply(sender, 0f, "PVP_END", result + "|" + PVP_INFO.m_ME_score + "," + change);
    }

    static void Reply(MonoBehaviour_Event sender, float delay, string type, string msg)
    {
        ((MonoBehaviour)sender).StartCoroutine(Deliver(sender, delay, type, msg));
    }

    static IEnumerator Deliver(MonoBehaviour_Event sender, float delay, string type, string msg)
    {
        yield return new WaitForSeconds(delay);
        MonoBehaviour_Event.Send(sender, type, new MSG_paser(msg));
    }
}
