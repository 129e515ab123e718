// Stand-in for the Chinese channel SDK's Unity bridge (CYReceiver): only its two static switches.
// Both are false unless the host sets them (from its command line).
public class CYReceiver
{
    // true: on Android the back key hands the exit to the channel SDK (TalkingDataGA.DoSDKCallQuit).
    public static bool b_IsUseSDKExit;
    // true: the title's TapTap button is live.
    public static bool b_OpenTaptap;
}
