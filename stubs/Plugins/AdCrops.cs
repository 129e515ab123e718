// Stand-in for the AdCrops ad SDK's component on the object "AdCrops": prints the interstitial it would show.
using UnityEngine;

public class AdCrops : MonoBehaviour
{
    public void ShowInterstitial()
    {
        Engine.Out.WriteLine("AdCrops: ShowInterstitial");
    }
}
