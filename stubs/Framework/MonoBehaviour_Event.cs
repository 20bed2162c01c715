// Stands in for the maker's framework's server-event receiver interface.
// A receiver declares: public void Event(MSG_TYPE type, MSG_paser msg).
// MSG_TYPE lives in the game (Define.cs), which this library cannot see, so the interface holds
// no member here; Send delivers a message to a receiver's Event by the MSG_TYPE member's name.
using System;

public interface MonoBehaviour_Event
{
    static void Send(MonoBehaviour_Event target, string msgType, MSG_paser msg)
    {
        var m = target.GetType().GetMethod("Event");
        m.Invoke(target, new object[] { Enum.Parse(m.GetParameters()[0].ParameterType, msgType), msg });
    }
}
