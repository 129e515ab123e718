// Stand-in for the local-notification plugin's component on the object "localNotification": keeps and prints the
// pending notification instead of scheduling a native one.
using UnityEngine;

public class localNotification : MonoBehaviour
{
    // The pending notification: its type (0: selling ends, 1: sold out, 18 h) and when it fires, in seconds.
    public bool isPending;
    public int pendingType;
    public int pendingSeconds;

    public void addLocalNotification(int type, int seconds)
    {
        isPending = true;
        pendingType = type;
        pendingSeconds = seconds;
        Engine.Out.WriteLine("localNotification: type " + type + " in " + seconds + " s");
    }

    public void CancelLocalNotification()
    {
        isPending = false;
        Engine.Out.WriteLine("localNotification: cancelled");
    }
}
