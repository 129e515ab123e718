// Stand-in for the AppsFlyer attribution SDK (legacy Unity plugin API): prints the event.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AppsFlyer
{
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        string values = eventValues == null ? "" : string.Join(", ", eventValues.Select(kv => kv.Key + "=" + kv.Value));
        Engine.Out.WriteLine("AppsFlyer: " + eventName + " {" + values + "}");
    }
}
