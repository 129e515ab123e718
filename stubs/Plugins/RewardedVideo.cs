// Stand-in for the rewarded-video ad network: plays nothing; when the player has "watched" the video, rewards it the
// way the network's reward callback does in the real game, by sending CreateRandomCoin to the object "TvTapPoint".
using UnityEngine;

public class RewardedVideo : MonoBehaviour
{
    // What the TV ad window's "watch" button calls.
    public void ShowRewardedVideo()
    {
        Engine.Out.WriteLine("RewardedVideo: video watched");
        GameObject tv = GameObject.Find("TvTapPoint");
        if (tv == null)
        {
            Engine.Out.WriteLine("RewardedVideo: no TvTapPoint to reward");
            return;
        }
        // false: the sure reward (CreateRandomCoin(bool isRandom = false)); passed explicitly since SendMessage
        // does not fill in default parameters.
        tv.SendMessage("CreateRandomCoin", false);
    }
}
