// Stand-in for the social-share plugin's component on the object "postSNS": prints what would be shared, and opens
// addresses through Application.OpenURL.
using UnityEngine;

public class postSNS : MonoBehaviour
{
    // Set by TakeScreenShot: the share methods share it.
    public bool hasScreenShot;

    public void TakeScreenShot()
    {
        hasScreenShot = true;
        Engine.Out.WriteLine("postSNS: TakeScreenShot");
    }

    public void Facebook() => Share("Facebook");
    public void LINE() => Share("LINE");
    public void Tweet() => Share("Tweet");
    public void Wechat() => Share("Wechat");
    public void Weibo() => Share("Weibo");
    public void Kakao() => Share("Kakao");

    void Share(string network)
    {
        Engine.Out.WriteLine("postSNS: " + network + (hasScreenShot ? " (screenshot)" : " (no screenshot)"));
    }

    public void ExecURL(string url)
    {
        Engine.Out.WriteLine("postSNS: ExecURL");
        Application.OpenURL(url);
    }

    public void ExecURL2(string url)
    {
        Engine.Out.WriteLine("postSNS: ExecURL2");
        Application.OpenURL(url);
    }
}
