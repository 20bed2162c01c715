/*
 * Wraps three Net_ST logging calls that each take a name and a value. Each wrapper writes the call
 * to the Unity console first and passes this report as the sender. Event ignores every message.
 */
using UnityEngine;

public class TrackingReport : MonoBehaviour_Event
{
    public void Event(MSG_TYPE _msg_type, MSG_paser _msg)
    {
    }

   
    public void LogAdd(string name, int value)
    {
        Debug.Log ("Call_LogAdd : " + name + " - " + value);
		Net_ST.I.Call_LogAdd (this, name, value);
    }

    public void LogMid(string name, int value)
    {
        Debug.Log("Call_LogMid : " + name + " - " + value);
        Net_ST.I.Call_LogMid(this, name, value);
    }

    public void LogMax(string name, int value)
    {
        Debug.Log("Call_LogMax : " + name + " - " + value);
        Net_ST.I.Call_LogMax(this, name, value);
    }
}
