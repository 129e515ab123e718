/*
 * Shows the detail view for one collection id. SetInit must be called right after the object is
 * created: it looks up the managers, which Update also uses, and fills the sprites, text and stars
 * for the item's type. Letters are placed by SetLetterPosition and can then be dragged up and down
 * in Update when taller than 1136 units.
 */
using UnityEngine;

public class ZukanDetailWindow : MonoBehaviour {

	ZukanManager zukanManagerScript;
	ZukanDetailManager zukanDetailManagerScript;
	GoodsCreateManager goodsCreateManagerScript;
	OmoideCreateManager omoideCreateManagerScript;

	public GameObject mainObjData;
	public GameObject gakiSubObjData;
	public Sprite star02Sprite;
	public Sprite[] daySprite;
	public Sprite[] shiireSprite;

	//自身のID
	int myId;

	// Use this for initialization
	void Start () {
	}

	public void SetInit (int id) {
		myId = id;

		zukanDetailManagerScript = GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>();
		zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
		goodsCreateManagerScript = GameObject.Find("GoodsCreateManager").GetComponent<GoodsCreateManager>();
		omoideCreateManagerScript = GameObject.Find("OmoideCreateManager").GetComponent<OmoideCreateManager>();
		iconManagerScript = GameObject.Find("IconManager").GetComponent<IconManager>();
		
		// Letters skip the main sprite, the text group and the stars.
		if (zukanDetailManagerScript.GetCollectionType(id) != ZukanDetailManager.OBJ_TYPE.LETTER) {
			//メインのスプライト設定
			mainObjData.GetComponent<SpriteRenderer>().sprite = zukanManagerScript.GetSprite(id);
			mainObjData.GetComponent<SpriteRenderer>().color = zukanManagerScript.GetColor(id);

			//テキストを生成
			zukanDetailManagerScript.CreateTextGrp(id);

			//星
			GameObject[] starObj;
			starObj = GameObject.FindGameObjectsWithTag("RareStar");
			foreach(GameObject obj in starObj) {
				if (zukanDetailManagerScript.GetCollectionType(id) == ZukanDetailManager.OBJ_TYPE.GATYA) {
					// Stars with an index above the item's starNum get the star02 sprite; with
					// starNum 3, every star indexed 4 or higher changes.
					if (obj.GetComponent<Star>().GetIndex() > zukanDetailManagerScript.GetStarNum(id)) {
						obj.GetComponent<SpriteRenderer>().sprite = star02Sprite;
					}
				} else {
					// Items other than gacha have no rarity, so all RareStar-tagged objects are
					// removed.
					Destroy(obj);
				}
			}
		}

		switch (zukanDetailManagerScript.GetCollectionType(id)) {
		case ZukanDetailManager.OBJ_TYPE.GAKI:
			gakiSubObjData.GetComponent<SpriteRenderer>().sprite = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>().GetKareSprite(id);
			gakiSubObjData.GetComponent<SpriteRenderer>().color = zukanManagerScript.GetColor(id);
			break;
		case ZukanDetailManager.OBJ_TYPE.GOODS:
			// Shows customer slot 0 of this goods item in the zukan_icon01 child.
			GoodsSetSprite("zukan_icon01", id, 0);
			GameObject.Find("TapNumText").GetComponent<SetText>().SetTapNumText(id, zukanDetailManagerScript.GetCollectionType(id));
			break;
		case ZukanDetailManager.OBJ_TYPE.OMOIDE:
			break;
		case ZukanDetailManager.OBJ_TYPE.LETTER:
			SetLetterPosition(myId);
			break;
		case ZukanDetailManager.OBJ_TYPE.GATYA:
			GameObject.Find("zukan_info01").GetComponent<SpriteRenderer>().sprite = GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>().GetGatyaDaySprite(id);
			GameObject.Find("zukan_window_info04_1").GetComponent<SpriteRenderer>().sprite = GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>().GetGatyaSeriesSprite(id);
			break;
		default:
			break;
		}
	}

	float scrollRange;
	float mySize;

	public Sprite[] letterSprite;

	public Sprite endingButton;

	IconManager iconManagerScript;

	public void SetLetterPosition(int id) {
		iconManagerScript = GameObject.Find("IconManager").GetComponent<IconManager>();

		// The final letter gets the ending button with a larger collider and starts the ending
		// music on a loop.
		if (id == ZukanDetailManager.letterIdMax) {
			transform.FindChild("cmn_button01").GetComponent<SpriteRenderer>().sprite = endingButton;
			transform.FindChild("cmn_button01").GetComponent<Icon>().SetEndingSprite(true);
			transform.FindChild("cmn_button01").GetComponent<BoxCollider2D>().size = new Vector2(300.0f, 250.0f);

			GameObject.Find("SoundManager").GetComponent<SoundManager>().PlayBGM(SoundManager.BGM.ENDING, true);
		}

		// Finds the manager itself when this is called without SetInit having run first.
		if (zukanDetailManagerScript == null) {
			zukanDetailManagerScript = GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>();
		}

		// Offsets by letterIdMin, so id 81 uses letterSprite[0] and id 98 uses letterSprite[17].
		GetComponent<SpriteRenderer>().sprite = letterSprite[id-ZukanDetailManager.letterIdMin];
		myId = id;
		mySize = GetComponent<SpriteRenderer>().bounds.size.y;
		// Places the sprite's top edge at y 568; with height 2272 the center is at -568, and
		// scrollRange becomes -568, so Update clamps y to the range -568..568.
		transform.position = new Vector3(Camera.main.transform.position.x, -mySize/2 + 568.0f, 0.0f);
		scrollRange = -mySize/2 + 568.0f;
		if (id == ZukanDetailManager.letterIdMax) {
			// The button sits 160 units above the sprite's bottom edge, or 390 units for the final
			// letter.
			transform.FindChild("cmn_button01").transform.position = new Vector3(Camera.main.transform.position.x, transform.position.y - mySize/2 + (160.0f + 230.0f), 0.0f);
		} else {
			transform.FindChild("cmn_button01").transform.position = new Vector3(Camera.main.transform.position.x, transform.position.y - mySize/2 + 160.0f, 0.0f);
		}
		
		transform.SetParent(Camera.main.transform);

		//メインページのアイコンのコライダー無効化
		GameObject.Find("main_icon01").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("main_icon02").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("main_icon03").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("main_icon04").GetComponent<BoxCollider2D>().enabled = false;
	}

	void GoodsSetSprite(string objName, int id, int idNum) {
		// A negative customer id means no customer, so the sprite is cleared.
		if (goodsCreateManagerScript.GetCustomerId(id, idNum) < 0) {
			transform.FindChild(objName).GetComponent<SpriteRenderer>().sprite = null;
		} else {
			transform.FindChild(objName).GetComponent<SpriteRenderer>().sprite = zukanManagerScript.GetSprite(goodsCreateManagerScript.GetCustomerId(id, idNum));
			transform.FindChild(objName).GetComponent<SpriteRenderer>().color = zukanManagerScript.GetColor(goodsCreateManagerScript.GetCustomerId(id, idNum));
		}
	}

	public Sprite GetDaySprite(int index) {
		return daySprite[index];
	}
	public Sprite GetShiireSprite(int index) {
		// Index 100 maps to slot 9; any other index is used as it is.
		if (index == 100) {
			return shiireSprite[9];
		}
		return shiireSprite[index];
	}

	public int GetId() {
		return myId;
	}

	void Update() {
		// All scrolling stops while the back key is flagged.
		if (iconManagerScript.GetIsBackKey()) {
			return;
		}

		if (zukanDetailManagerScript.GetCollectionType(myId) == ZukanDetailManager.OBJ_TYPE.LETTER) {
			//手紙画像が縦１枚分しかない場合はスルーする
			if (mySize < 1136.0f) {
				return;
			}

			//エンディングスクロールしない
			if (GameObject.Find("EndingObj") != null) {
				return;
			}

			//　　タッチしている位置取得
			Vector3 screenPos;
			Vector3 pos = transform.position;
			// Uses the window's screen depth so the mouse position converts to world space at that
			// same depth.
			screenPos = Camera.main.WorldToScreenPoint(transform.localPosition);
			Vector3 nextPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPos.z));
			//オブジェクトをタップした時の処理
			if (Input.GetMouseButtonDown(0)) {
				isScrollTap = true;
				touchPosition = nextPos;
				startMyPosition = pos;
			}

			if (Input.GetMouseButton(0) && isScrollTap) {
				pos.y = startMyPosition.y + (nextPos.y - touchPosition.y);
			}
			// The clamp runs every frame, so the window stays within range whether or not it is
			// being dragged.
			pos.y = Mathf.Clamp(pos.y, scrollRange, -scrollRange);
			transform.position = pos;
		}
	}

	Vector3 touchPosition = Vector3.zero;
	Vector3 startMyPosition = Vector3.zero;
	bool isScrollTap;
}
