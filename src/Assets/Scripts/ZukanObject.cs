/*
 * One collection tile for myId: it shows the item's sprite, adds a NEW badge for items that are
 * created but not yet tapped, and on tap opens a detail window and clears the badge, which also
 * refreshes the category and menu badges.
 */
using UnityEngine;

public class ZukanObject : MonoBehaviour {

	public int myId;

	PageManager pageManagerScript;

	ZukanManager zukanManagerScript;

	SoundManager soundManagerScript;

	public GameObject createObj;

	//新規取得の場合NEWアイコン
	public GameObject newMark;
	GameObject newMarkData;

	// Use this for initialization
	void Start () {
		pageManagerScript = GameObject.Find("PageManager").GetComponent<PageManager>();
		zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
		iconManagerScript = GameObject.Find("IconManager").GetComponent<IconManager>();

			GetComponent<SpriteRenderer>().sprite = zukanManagerScript.GetSprite(myId);
			GetComponent<SpriteRenderer>().color = zukanManagerScript.GetColor(myId);

			soundManagerScript = GameObject.Find("SoundManager").GetComponent<SoundManager>();

			zukanDetailManagerScript = GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>();

			// The outer if has no braces and covers the inner block, so gacha items never get a
			// badge; the badge sits at offset (54, 40) as a child of the tile.
			if (zukanDetailManagerScript.GetObjType(myId) != ZukanDetailManager.OBJ_TYPE.GATYA)
				if (zukanDetailManagerScript.GetIsCreateNewMark(myId) && !zukanDetailManagerScript.GetIsTapNewMark(myId)) {
				//NEWマーク
				newMarkData = Instantiate(newMark, transform.position + new Vector3(54.0f, 40.0f, 0.0f), Quaternion.identity);
				newMarkData.transform.SetParent(transform);
			}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	ZukanDetailManager zukanDetailManagerScript;

	IconManager iconManagerScript;

	void OnMouseUpAsButton() {
		if (iconManagerScript.GetIsBackKey()) {
			return;
		}
		if (pageManagerScript.GetIsDetailWindow()) {
			return;
		}

		// A letter not yet obtained is refused with a cancel sound; items of other types open even
		// when not collected.
		if (!zukanManagerScript.IsGet(myId) && zukanDetailManagerScript.GetCollectionType(myId) == ZukanDetailManager.OBJ_TYPE.LETTER) {
			soundManagerScript.PlaySE(SoundManager.SE.BUTTON_CANSEL);
			return;
		}

		// The main icons are disabled and the detail-window flag is set before the window is
		// built, so other tiles and jump icons ignore taps.
		GameObject.Find("main_icon01").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("main_icon02").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("main_icon03").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("main_icon04").GetComponent<BoxCollider2D>().enabled = false;
		
		pageManagerScript.SetIsDetailWindow(true);
		
		GameObject obj = Instantiate(createObj, new Vector3(Camera.main.transform.position.x, 0.0f, 0.0f), Quaternion.identity);
		obj.transform.SetParent(transform);
		obj.name = "DetailWindowData";
		// SetInit runs at once so the window is filled before its first Update.
		obj.GetComponent<ZukanDetailWindow>().SetInit(myId);

		// A badge on the tile means this is the first view: record the tap, which may also remove
		// the menu or letter badge, refresh the category badges, then remove this badge.
		if (newMarkData != null) {
			zukanDetailManagerScript.SetIsTapNewMark(myId);
			GameObject[] categoryNewMarkObj;
			categoryNewMarkObj = GameObject.FindGameObjectsWithTag("CategoryNewMark");
			foreach (GameObject data in categoryNewMarkObj) {
				data.GetComponent<CategoryNewMark>().CheackNewMark();
			}
			Destroy(newMarkData);
		}

		if (zukanDetailManagerScript.GetObjType(myId) == ZukanDetailManager.OBJ_TYPE.LETTER) {
			soundManagerScript.PlaySE(SoundManager.SE.OPEN_LETTER);
		} else {
			soundManagerScript.PlaySE(SoundManager.SE.BUTTON_OK);
		}
	}
}
