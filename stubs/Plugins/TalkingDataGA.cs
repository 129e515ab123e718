// Stand-in for TalkingData Game Analytics (TalkingDataGA), as the channel SDK's own exit: prints it and quits.
using UnityEngine;

public class TalkingDataGA
{
    public static void DoSDKCallQuit()
    {
        Engine.Out.WriteLine("TalkingDataGA: SDK exit");
        Application.Quit();
    }
}
