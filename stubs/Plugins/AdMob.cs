// Stand-in for the AdMob ad wrapper's component on the object "AdMob": shows no banner, keeps whether it would.
using UnityEngine;

public class AdMob : MonoBehaviour
{
    public bool isBannerShown = true;

    public void HideBanner()
    {
        isBannerShown = false;
        Engine.Out.WriteLine("AdMob: HideBanner");
    }
}
