/*
 * Parses the "Ball" array of a JSON text into TableData_Ball records and fills each record's stop
 * and move colours from its colour strings.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The ball table of Json/BallProduct: one TableData_Ball per ball, in file order.
/// </summary>
public class BallDataManager : Singleton<BallDataManager>
{
    public List<TableData_Ball> data = new List<TableData_Ball>();

    public void BallDataInit(StringReader _reader)
    {
        JSONNode js = JSON.Parse(_reader.ReadToEnd());
        // Clearing first makes a repeated call replace the table instead of appending to it.
        data.Clear();
        for (int i = 0; i < js["Ball"].Count; ++i)
        {
            TableData_Ball ball = JsonUtility.FromJson<TableData_Ball>(js["Ball"][i].ToString());
            ball.prsColorStop = ParseColor(ball.color_stop);
            ball.prsColorMove = ParseColor(ball.color_move);
            data.Add(ball);
        }
    }

    // "r-g-b", each 0..255.
    Color ParseColor(string _rgb)
    {
        string[] st = _rgb.Split('-');
        // For example, "255-128-0" gives Color(1, about 0.502, 0).
        return new Color(int.Parse(st[0]) / 255f, int.Parse(st[1]) / 255f, int.Parse(st[2]) / 255f);
    }
}
