/*
 * A share button that adapts to the current language in Awake and, when clicked, asks the postSNS
 * object to post to the matching service. For Chinese, Facebook becomes WeChat, Twitter becomes
 * Weibo and the LINE button is hidden. For Korean, LINE becomes Kakao. PostSNS dispatches on the
 * swapped type.
 */
using UnityEngine;

public class SnsIcon : MonoBehaviour {
    public enum BUTTON_TYPE
    {
        FACE_BOOK,
        LINE,
        TWITTER,
        WECHAT,
        WEIBO,
        KAKAO
    };

    public BUTTON_TYPE type;

    SpriteRenderer spriteRenderer;
    public Sprite wechatSprite;
    public Sprite weiboSprite;
    public Sprite kakaoSprite;

    /// <summary>
    /// Runs after inspector values are loaded, so the swap sees the configured type.
    /// </summary>
    void Awake()
    {
        Debug.Log("Awake");
        spriteRenderer = GetComponent<SpriteRenderer>();
        switch (type)
        {
            case BUTTON_TYPE.FACE_BOOK:
                // 中文なら、wechat
                if (localizeManager.currentLanguage == localizeManager.LANGUAGE.CHN)
                {
                    type = BUTTON_TYPE.WECHAT;
                    spriteRenderer.sprite = wechatSprite;
                }
                break;
            case BUTTON_TYPE.LINE:
                // 中国なら、何も表示しない
                if (localizeManager.currentLanguage == localizeManager.LANGUAGE.CHN)
                {
                    // Deactivates the button and returns before any sprite change, so the button
                    // takes no further part.
                    gameObject.SetActive(false);
                    return;
                }
                // 韓国なら、カカオ
                if (localizeManager.currentLanguage == localizeManager.LANGUAGE.KOR)
                {
                    type = BUTTON_TYPE.KAKAO;
                    spriteRenderer.sprite = kakaoSprite;
                }
                break;
            case BUTTON_TYPE.TWITTER:
                // 中国なら、weibo
                if (localizeManager.currentLanguage == localizeManager.LANGUAGE.CHN)
                {
                    type = BUTTON_TYPE.WEIBO;
                    spriteRenderer.sprite = weiboSprite;
                }
                break;
        }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Ignored while the back key flag is set. Outside SnsWindow, a screenshot is requested first,
    /// and PostSNS runs 0.1 seconds later, after that request.
    /// </summary>
    void OnMouseDown()
    {
        if (GameObject.Find("IconManager").GetComponent<IconManager>().GetIsBackKey())
        {
            Debug.Log("backKey!!");
            return;
        }
        if (transform.parent.name != "SnsWindow")
        {
            GameObject.Find("postSNS").SendMessage("TakeScreenShot");
        }
        Invoke("PostSNS", 0.1f); 
    }

    void PostSNS()
    {
        // Each type maps to a message name on the postSNS object.
        switch (type)
        {
            case BUTTON_TYPE.FACE_BOOK:
                Debug.Log("Facebook");
                GameObject.Find("postSNS").SendMessage("Facebook");
                break;
            case BUTTON_TYPE.LINE:
                Debug.Log("LINE");
                GameObject.Find("postSNS").SendMessage("LINE");
                break;
            case BUTTON_TYPE.TWITTER:
                Debug.Log("TWITTER");
                GameObject.Find("postSNS").SendMessage("Tweet");
                break;
            case BUTTON_TYPE.WECHAT:
                Debug.Log("WECHAT");
                GameObject.Find("postSNS").SendMessage("Wechat");
                break;
            case BUTTON_TYPE.WEIBO:
                Debug.Log("WEIBO");
                GameObject.Find("postSNS").SendMessage("Weibo");
                break;
            case BUTTON_TYPE.KAKAO:
                Debug.Log("KAKAO");
                GameObject.Find("postSNS").SendMessage("Kakao");
                break;
        }

        // Inside SnsWindow, posting also closes the window: it clears the popup and open-menu
        // flags, refreshes the colliders and destroys the window, along with this icon as its
        // child.
        if (transform.parent.name == "SnsWindow")
        {
            GameObject.Find("IconManager").GetComponent<IconManager>().SetIsPopup(false);
            GameObject.Find("IconManager").GetComponent<IconManager>().SetIsOpenMenu(false);
            GameObject.Find("SetColliderGrp").BroadcastMessage("SetBoxCollider", SendMessageOptions.DontRequireReceiver);
            Destroy(GameObject.Find("SnsWindow"));
        }
    }
}
