/*
 * Runs the title screen in two phases: first a group of logo images fades out, which a click can
 * hurry, and then a click in the upper screen area leaves the title. Background music starts as
 * the fade ends. Start and SetStart read the same "Help" key in PlayerPrefs. When it is missing,
 * Start hides the alpha UI images and texts, and SetStart spawns the help object and sets the
 * option-help flag in IconManager. SetStart then adds a review count and destroys this title
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleManager : MonoBehaviour {
	private Image imageComp;
	public GameObject[] titleObj;
	/// <summary>
	/// Turns true once the fade reaches zero alpha; after that, Update stops fading and instead
	/// waits for the start click.
	/// </summary>
	private bool isLogo = false;
	/// <summary>
	/// Starts at 1.5, and fading only begins above 2.0, so about half a second passes first; a
	/// click sets it to 2.0 so the fade begins on the next frame.
	/// </summary>
	private float logoTime = 1.5f;
	public GameObject helpObj;

	public GameObject[] alphaUi;
	public GameObject[] alphaText;

	public GameObject m_TapTapButton;

	//シーン開始
	void Start () {
		if(!PlayerPrefs.HasKey("Help")) {
			for(int i = 0; i < alphaUi.Length; i++) {
				alphaUi[i].GetComponent<Image>().enabled = false;
			}
			for(int i = 0; i < alphaText.Length; i++) {
				alphaText[i].GetComponent<Text>().enabled = false;
			}
		}
	}

	void Update () {
		if(isLogo == false) {
			if(logoTime > 2.0f) {
				// Alpha is read from the first image only and copied to all of them, so every
				// image fades together at 2 per second, about half a second from full opacity.
				Color uiColor = titleObj[0].GetComponent<Image>().color;
				uiColor.a -= 2.0f * Time.deltaTime;
				for(int i = 0; i < titleObj.Length; i++) {
					titleObj[i].GetComponent<Image>().color = uiColor;
					if(uiColor.a <= 0.0f) {
						// Music starts once, on index 0; the VIP track plays only when the player
						// is VIP, the BGM option is on and isVipBGM is set, and MAIN plays in
						// every other case.
						if(i == 0) {
							//音再生
							if(GameManager.isVIP == true) {
								if(GameObject.Find("OptionManager").GetComponent<OptionManager>().GetIsBgm()) {
									if(GameManager.isVipBGM) {
										GameObject.Find("SoundManager").GetComponent<SoundManager>().PlayBGM(SoundManager.BGM.VIP, true);
									} else {
										GameObject.Find("SoundManager").GetComponent<SoundManager>().PlayBGM(SoundManager.BGM.MAIN, true);
									}
								} else {
									GameObject.Find("SoundManager").GetComponent<SoundManager>().PlayBGM(SoundManager.BGM.MAIN, true);
								}
							} else {
								GameObject.Find("SoundManager").GetComponent<SoundManager>().PlayBGM(SoundManager.BGM.MAIN, true);
							}
						}

						Destroy(titleObj[i]);
						isLogo = true;
					}
				}
			} else if(Input.GetMouseButtonDown(0)) {
				logoTime = 2.0f;
			}
			//タイマー計算
			logoTime += Time.deltaTime;
		} else {
			Vector3 viewPos = Camera.main.WorldToScreenPoint (this.transform.position);
			// Converts the mouse position into world space at this object's depth, so the
			// thresholds below are in world units.
			Vector3 cursorPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,viewPos.z));

			// A click anywhere above y -250 starts the game; the link band below (y -290 to -400,
			// x 100 to 300) lies outside that area, so the two never overlap.
			if(cursorPos.y > -250.0f) {
				if(Input.GetMouseButtonDown(0) == true) {
					GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.BUTTON_OK);
					m_TapTapButton.SetActive (false);
					SetStart();
				}
			}
			if(CYReceiver.b_OpenTaptap == true)
			{
				if(cursorPos.y <= -290.0f && cursorPos.y >= -400.0f && cursorPos.x >= 100f && cursorPos.x <= 300f)
				{
					// Fires on button release and only while CYReceiver.b_OpenTaptap is set; it
					// opens a fixed web page in the browser.
					if(Input.GetMouseButtonUp(0) == true) {
						Application.OpenURL ("https://www.taptap.com/app/134478");
						Debug.LogError("tap               tap");
					}
				}
			}
		}
	}

	// 開始処理 / ヘルプ処理
	public void SetStart() {
		// A missing key means help has not been shown yet, the same test Start used to hide the
		// alpha UI.
		if(!PlayerPrefs.HasKey("Help")) {
			GameObject helpData = Instantiate(helpObj);
			// Adds the camera's x position plus 640 so the help object appears relative to where
			// the camera currently is.
			helpData.transform.position = new Vector3(Camera.main.transform.position.x + helpData.transform.position.x + 640f, 0.0f, 0.0f);
			GameObject.Find("IconManager").GetComponent<IconManager>().SetIsOptionHelp(true);
		}
		GameObject.Find("GameManager").GetComponent<GameManager>().AddReviewCount();
		Destroy(this.gameObject);
	}
}
