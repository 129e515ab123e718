/*
 * Drives one on-screen icon whose behaviour is set by iconType. A tap is ignored on the title
 * screen or while the back-key popup is up. Otherwise it opens a menu window through IconManager,
 * closes a detail or popup window, or moves the camera. The MOVE and OPTION actions run only when
 * IsRunSubIcon reports that none of the five menu types is open. The detail-back icon can show an
 * ending sprite in place of closing. DeleteEndingSprite later removes that sprite and restores the
 * background music and colliders.
 */
using UnityEngine;

public class Icon : MonoBehaviour {

	IconManager iconManagerScript;
	BoxCollider2D boxCollider2d;
	public enum ICON_TYPE{
		SHIIRE,
		SHOP,
		ZUKAN,
		ZUKAN_DETAIL_BACK,
		GATYA,
		MOVE_A,
		MOVE_B,
		OPTION
	}
	public ICON_TYPE iconType;

	GameManager gameManagerScript;

	//エンディングスプライト利用
	bool isEndingSprite;
	public GameObject endingSprite;
	GameObject endingObj;

	void Start(){
		boxCollider2d = GetComponent<BoxCollider2D>();
		iconManagerScript = GameObject.Find("IconManager").GetComponent<IconManager>();
		gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

	void Update () {
		// The move icons sit at a fixed spot while no menu is open and are pushed to x -500 while
		// one is.
		if(iconType == ICON_TYPE.MOVE_A || iconType == ICON_TYPE.MOVE_B){
			if(IsRunSubIcon()){
				transform.localPosition = new Vector3 (-208.5f, 467.5f, transform.position.z);
			}else{
				transform.localPosition = new Vector3 (-500, transform.position.y, transform.position.z);
			}
		}
		//透明度調整した時の対応
		if(iconType == ICON_TYPE.OPTION){
			// Same alpha-to-collider rule as CameraIcon, applied only to OPTION icons.
			if (GetComponent<SpriteRenderer>().color.a > 0) {
				GetComponent<BoxCollider2D>().enabled = true;
			} else {
				GetComponent<BoxCollider2D>().enabled = false;
			}
		}
	}

	void OnMouseDown(){
		if (gameManagerScript.GetGameState() == GameManager.GAME_STATE.TITLE) {
			return;
		}

		if(iconManagerScript.GetIsBackKey()){
			return;
		}

		switch(iconType){
		case ICON_TYPE.SHIIRE:
			iconManagerScript.CreateMenuWindow(IconManager.ICON_TYPE.SIIRE);
			break;

		case ICON_TYPE.SHOP:
			iconManagerScript.CreateMenuWindow(IconManager.ICON_TYPE.SHOP);
			break;

		case ICON_TYPE.ZUKAN:
			// Tapping the collection icon does nothing while a PageManager detail window is open.
			if(GameObject.Find("PageManager") != null
			   && GameObject.Find("PageManager").GetComponent<PageManager>().GetIsDetailWindow()){
				return;
			}
			iconManagerScript.CreateMenuWindow(IconManager.ICON_TYPE.ZUKAN);
			break;

		case ICON_TYPE.ZUKAN_DETAIL_BACK:
			if(GameObject.Find("PageManager") != null){
				// When the ending flag is set, the back tap shows the ending sprite and leaves the
				// detail window open. DeleteEndingSprite closes it later.
				if(isEndingSprite){
					CreateEndingSprite();
				}else{
					Destroy(GameObject.Find("DetailWindowData"));

					GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.BUTTON_CANSEL);

					GameObject.Find("PageManager").GetComponent<PageManager>().SetIsDetailWindow(false);

					GameObject.Find("main_icon01").GetComponent<BoxCollider2D>().enabled = true;
					GameObject.Find("main_icon02").GetComponent<BoxCollider2D>().enabled = true;
					GameObject.Find("main_icon03").GetComponent<BoxCollider2D>().enabled = true;
					GameObject.Find("main_icon04").GetComponent<BoxCollider2D>().enabled = true;
				}
			}else if(iconManagerScript.GetIsPopup()){
				if(isEndingSprite){
					CreateEndingSprite();
				}else{
					if (iconManagerScript.GetNowOpenIcon() == IconManager.ICON_TYPE.GATYA){
						// Only the GATYA window refreshes its button and counters on close. Every
						// other type resets IconManager's alpha instead.
						GameObject.Find("gacha_button01").GetComponent<GatyaButton>().CheckGatyaComplete();
						GameObject.Find("gacha_info_deno6").GetComponent<GatyaNumText>().SetText();
						GameObject.Find("gacha_info_frac1").GetComponent<GatyaNumText>().SetText();
					}

					if(iconManagerScript.GetNowOpenIcon() != IconManager.ICON_TYPE.GATYA){
						GameObject.Find("IconManager").GetComponent<IconManager>().SetAlpha(false);
					}
					Destroy(GameObject.Find("DetailWindowData"));
					GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.BUTTON_CANSEL);

					Destroy(GameObject.Find("ZukanTextGrp"));

					iconManagerScript.SetIsPopup(false);
					GameObject.Find("SetColliderGrp").BroadcastMessage("SetBoxCollider", SendMessageOptions.DontRequireReceiver);

					GameObject.Find("main_icon01").GetComponent<BoxCollider2D>().enabled = true;
					GameObject.Find("main_icon02").GetComponent<BoxCollider2D>().enabled = true;
					GameObject.Find("main_icon03").GetComponent<BoxCollider2D>().enabled = true;
					GameObject.Find("main_icon04").GetComponent<BoxCollider2D>().enabled = true;
				}
			}
			break;

		case ICON_TYPE.GATYA:
			iconManagerScript.CreateMenuWindow(IconManager.ICON_TYPE.GATYA);
			break;

		case ICON_TYPE.OPTION:
			// Only the object named "Back_Button01" opens the option window here and returns.
			// Other OPTION icons go on to the sub-icon switch below.
			if(gameObject.name == "Back_Button01"){
				iconManagerScript.CreateMenuWindow(IconManager.ICON_TYPE.OPTION);
				return;
			}
			break;
		}

		//サブメニューじゃなければ移動関係ない
		if (!IsRunSubIcon()) {return;}

		switch(iconType){
		case ICON_TYPE.MOVE_A:
			// While the option help is showing, MOVE_A ignores taps. MOVE_B has no such check.
			if(iconManagerScript.GetIsOptionHelp()){
				return;
			}
			// Each move icon hides itself and shows the opposite top button, so only one direction
			// button is active at a time.
			Camera.main.GetComponent<CameraMove>().SetState(CameraMove.CAMERA_MOVE.RIGHT_MOVE);
			GetComponent<BoxCollider2D>().enabled = false;
			GetComponent<SpriteRenderer>().enabled = false;
			GameObject.Find("top_ui_button02").GetComponent<BoxCollider2D>().enabled = true;
			GameObject.Find("top_ui_button02").GetComponent<SpriteRenderer>().enabled = true;
			GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.BUTTON_OK);
			//ブラックアウト
			GameObject.Find("BlackOut").GetComponent<BlackOut>().SetBlackOut();
			break;

		case ICON_TYPE.MOVE_B:
			Camera.main.GetComponent<CameraMove>().SetState(CameraMove.CAMERA_MOVE.LEFT_MOVE);
			GetComponent<BoxCollider2D>().enabled = false;
			GetComponent<SpriteRenderer>().enabled = false;
			GameObject.Find("top_ui_button01").GetComponent<BoxCollider2D>().enabled = true;
			GameObject.Find("top_ui_button01").GetComponent<SpriteRenderer>().enabled = true;
			GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.BUTTON_OK);
			//ブラックアウト
			GameObject.Find("BlackOut").GetComponent<BlackOut>().SetBlackOut();
			break;

		case ICON_TYPE.OPTION:
			// Skips opening when a menu is already open, so repeated taps don't stack windows.
			if (iconManagerScript.GetIsOpenMenu() == false) {
				iconManagerScript.CreateMenuWindow (IconManager.ICON_TYPE.OPTION);
			}
			break;
		}
	}

	/// <summary>
	/// Returns true only when the currently open icon is none of SHOP, SIIRE, ZUKAN, GATYA or
	/// OPTION.
	/// </summary>
	bool IsRunSubIcon(){
		if (iconManagerScript.GetNowOpenIcon() == IconManager.ICON_TYPE.SHOP
		    || iconManagerScript.GetNowOpenIcon() == IconManager.ICON_TYPE.SIIRE
		    || iconManagerScript.GetNowOpenIcon() == IconManager.ICON_TYPE.ZUKAN
		    || iconManagerScript.GetNowOpenIcon() == IconManager.ICON_TYPE.GATYA
		    || iconManagerScript.GetNowOpenIcon() == IconManager.ICON_TYPE.OPTION) {
			return false;
		} else {
			return true;
		}
	}

	void CreateEndingSprite(){
		// Does nothing when the ending sprite already exists, so repeated taps create only one.
		if (endingObj == null) {
			//エンディングスプライトの生成
			endingObj = Instantiate(endingSprite);
			
			//位置調整
			endingObj.transform.position += new Vector3(Camera.main.transform.position.x, 0, 0);
			
			// Shifted by the camera's x and parented to this icon, so destroying this icon also
			// removes the sprite.
			endingObj.transform.SetParent(gameObject.transform);
			endingObj.name = "EndingObj";

			//詳細開いてる時の当たり判定のみのコライダー削除用処理
			boxCollider2d.enabled = false;

			if(GameObject.Find("PageManager") != null){
				GameObject []letterObjectList = GameObject.FindGameObjectsWithTag("LetterObject");
				foreach(GameObject obj in letterObjectList){
					obj.GetComponent<BoxCollider2D>().enabled = false;
				}
			}
		}
	}

	public void DeleteEndingSprite(){
		// Read before the block below, because that block may clear the popup flag. The later
		// branch still needs to know whether a popup was open.
		bool isPopup = iconManagerScript.GetIsPopup();
		// When the stored flag is 1, this clears the detail or popup state and turns the four main
		// icons back on.
		if (PlayerPrefs.GetInt ("CreateReviewObj") == 1) {
						if (GameObject.Find("PageManager") != null) {
								GameObject.Find("PageManager").GetComponent<PageManager>().SetIsDetailWindow(false);
						} else if (iconManagerScript.GetIsPopup() == true) {
								iconManagerScript.SetIsPopup(false);
								GameObject.Find("SetColliderGrp").BroadcastMessage("SetBoxCollider", SendMessageOptions.DontRequireReceiver);
						}
						GameObject.Find("main_icon01").GetComponent<BoxCollider2D>().enabled = true;
						GameObject.Find("main_icon02").GetComponent<BoxCollider2D>().enabled = true;
						GameObject.Find("main_icon03").GetComponent<BoxCollider2D>().enabled = true;
						GameObject.Find("main_icon04").GetComponent<BoxCollider2D>().enabled = true;
				}

		iconManagerScript.CreateReviewObj2();

		// The VIP track plays only when isVIP, the BGM option and isVipBGM are all true. Every
		// other combination plays MAIN.
		if(GameManager.isVIP){
			if(GameObject.Find("OptionManager").GetComponent<OptionManager>().GetIsBgm()){
				if(GameManager.isVipBGM){
					GameObject.Find("SoundManager").GetComponent<SoundManager>().PlayBGM(SoundManager.BGM.VIP, true);
				}else{
					GameObject.Find("SoundManager").GetComponent<SoundManager>().PlayBGM(SoundManager.BGM.MAIN, true);
				}
			}else{
				GameObject.Find("SoundManager").GetComponent<SoundManager>().PlayBGM(SoundManager.BGM.MAIN, true);
			}
		}else{
			GameObject.Find("SoundManager").GetComponent<SoundManager>().PlayBGM(SoundManager.BGM.MAIN, true);
		}
		
		if(GameObject.Find("PageManager") != null){
			Destroy(GameObject.Find("DetailWindowData"));
			GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.BUTTON_CANSEL);

			GameObject []letterObjectList = GameObject.FindGameObjectsWithTag("LetterObject");
			foreach(GameObject obj in letterObjectList){
				obj.GetComponent<BoxCollider2D>().enabled = true;
			}
		}else if(isPopup){
			if(iconManagerScript.GetNowOpenIcon() != IconManager.ICON_TYPE.GATYA){
				GameObject.Find("IconManager").GetComponent<IconManager>().SetAlpha(false);
			}
			Destroy(GameObject.Find("DetailWindowData"));
			GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.BUTTON_CANSEL);
			Destroy(GameObject.Find("ZukanTextGrp"));
		}

		// The icon's own collider, turned off in CreateEndingSprite, is not turned back on in this
		// method.
		Destroy(endingObj);
	}

	public void SetEndingSprite(bool setState){
		isEndingSprite = setState;
	}

	/// <summary>
	/// This toggles the collider and does not set it to a fixed value. Each "SetBoxCollider"
	/// broadcast in these files flips it, so an opening broadcast and its closing broadcast must
	/// come in pairs to return to the starting state.
	/// </summary>
	public void SetBoxCollider(){
		if(boxCollider2d.enabled)
			boxCollider2d.enabled = false;
		else
			boxCollider2d.enabled = true;
	}
}
