/*
 * Sets up a title-screen share or app icon and routes taps by message to the postSNS object. For
 * CHN, Start turns Facebook into WeChat and Twitter into Weibo, and hides LINE. For KOR, it turns
 * LINE into KAKAO. Each Tap method asks for a screenshot and runs PostSNS 0.1 s later, which sends
 * the message for the current, possibly swapped, iconType. The app icon localizes its addresses
 * and goes transparent unless ZukanManager reports items 81 and 82 as obtained.
 */
using UnityEngine;

public class TitleIcon : MonoBehaviour 
{
	public GameObject zukanManagerObj;
	private GameManager gameManagerScript;
	private localizeManager locallizeManagerScript;
	private SpriteRenderer spriteRenderer;
	public enum ICON_TYPE
	{
		LINE = 0,		// ライン
		TWITTER,		// Twitter
		FACEBOOK,		// Facebook
		Appli,			// アプリ紹介
		WECHAT,			// WECHAT
		WEIBO,			// 微博偉博
		KAKAO,			// KAKAO
	}

	//
	// アイコンの種類
	//
	public ICON_TYPE iconType;

	//　中国用
	public Sprite wechatSprite;	// WECHAT
	public Sprite weiboSprite;	// 微博偉博

	//　韓国用
	public Sprite kakaoSprite;	// KAKAO

	// アプリ紹介のアドレス
	public string	iphoneAddress;
	public string	androidAddress;

	void Awake ()
	{
	}

	// Use this for initialization
	void Start () 
	{
		UnityEngine.UI.Image image = GetComponent<UnityEngine.UI.Image> ();

		locallizeManagerScript = GameObject.Find ("localizeManager").GetComponent<localizeManager>();
		switch (iconType)
		{
			case ICON_TYPE.FACEBOOK:
			{
				if (localizeManager.currentLanguage == localizeManager.LANGUAGE.CHN)
				{
					// Changing iconType, and not only the sprite, decides which message PostSNS
					// sends later.
					iconType = ICON_TYPE.WECHAT;
					image.sprite = wechatSprite;
				}
			}
			break;
			case ICON_TYPE.LINE:
			{
				if (localizeManager.currentLanguage == localizeManager.LANGUAGE.CHN)
				{
					// The early return skips the GameManager lookup and the app setup for the
					// hidden icon.
					this.gameObject.SetActive(false);
					return;
				}
				else if (localizeManager.currentLanguage == localizeManager.LANGUAGE.KOR)
				{
					iconType = ICON_TYPE.KAKAO;
					image.sprite = kakaoSprite;
				}
			}
			break;
			case ICON_TYPE.TWITTER:
			{
				if (localizeManager.currentLanguage == localizeManager.LANGUAGE.CHN)
				{
					iconType = ICON_TYPE.WEIBO;
					image.sprite = weiboSprite;
				}
			}
			break;
		}

		gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();

		//　もしAppliアイコンなら
		if (iconType == ICON_TYPE.Appli) 
		{
			//　URLを現在選択されている言語に合わせて変換
			iphoneAddress = locallizeManagerScript.GetString (iphoneAddress);
			// Each stored value is replaced by the string localizeManager returns for it.
			androidAddress = locallizeManagerScript.GetString (androidAddress);

			//　隠しアイテムを取得できてなければ消す
			if (!(zukanManagerObj.GetComponent<ZukanManager>().IsGet(81) && zukanManagerObj.GetComponent<ZukanManager>().IsGet(82)))
			{
				// Only the alpha is set to 0, and the object stays active.
				GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0);
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// マウスからスクリーン座標に変換
		Vector3 screenPos = Camera.main.WorldToScreenPoint(this.transform.position);
		//ワールド座標に変換
		Vector3 tapPosition = Camera.main.ScreenToWorldPoint( new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPos.z));
	}

	// Appliの広告を押したら
	public void TapAppli()
	{
		// The iPhone player gets iphoneAddress, and every other platform gets androidAddress.
		GameObject.Find ("postSNS").SendMessage ("ExecURL2", Application.platform == RuntimePlatform.IPhonePlayer ? iphoneAddress : androidAddress);
	}

	public void TapLine()
	{
		GameObject.Find ("postSNS").SendMessage ("TakeScreenShot");
		// Invoke finds PostSNS by name and runs it 0.1 s after the TakeScreenShot message.
		Invoke ("PostSNS", 0.1f);
	}

	public void TapTwitter()
	{
		GameObject.Find ("postSNS").SendMessage ("TakeScreenShot");
		Invoke ("PostSNS", 0.1f);
	}

	public void TapFacebook()
	{
		GameObject.Find ("postSNS").SendMessage ("TakeScreenShot");
		Invoke ("PostSNS", 0.1f);
	}

	public void TapWechat()
	{
		GameObject.Find ("postSNS").SendMessage ("TakeScreenShot");
		Invoke ("PostSNS", 0.1f);
	}

	public void TapWeibo()
	{
		GameObject.Find ("postSNS").SendMessage ("TakeScreenShot");
		Invoke ("PostSNS", 0.1f);
	}

	public void TapKakao()
	{
		GameObject.Find ("postSNS").SendMessage ("TakeScreenShot");
		Invoke ("PostSNS", 0.1f);
	}

	private void PostSNS()
	{
		// Appli has no case here, so PostSNS sends nothing for it.
		switch (iconType) {
		case ICON_TYPE.FACEBOOK:
			Debug.Log ("Facebook");
			GameObject.Find ("postSNS").SendMessage ("Facebook");
			break;
		case ICON_TYPE.LINE:
			Debug.Log ("LINE");
			GameObject.Find ("postSNS").SendMessage ("LINE");
			break;
		case ICON_TYPE.TWITTER:
			Debug.Log ("TWITTER");
			GameObject.Find ("postSNS").SendMessage ("Tweet");
			break;
		case ICON_TYPE.WEIBO:
			Debug.Log ("WEIBO");
			GameObject.Find ("postSNS").SendMessage ("Weibo");
			break;
		case ICON_TYPE.WECHAT:
			Debug.Log ("WECHAT");
			GameObject.Find ("postSNS").SendMessage ("Wechat");
			break;
		case ICON_TYPE.KAKAO:
			Debug.Log ("KAKAO");
			GameObject.Find ("postSNS").SendMessage ("Kakao");
			break;
		}
	}
}
