/*
 * Category shortcut button: it shows a pressed sprite while touched and, on release, switches the
 * page that matches iconType. Input is ignored while the back key is flagged or a detail window is
 * open.
 */
using UnityEngine;

public class ZukanJumpIcon : MonoBehaviour {

	PageManager pageManagerScript;
	
	//アイコンのタイプ
	public ZukanDetailManager.OBJ_TYPE iconType;

	public Sprite[] touchChangeSprite;
	
	// Use this for initialization
	void Start () {
		pageManagerScript = GameObject.Find("PageManager").GetComponent<PageManager>();

		iconManagerScript = GameObject.Find("IconManager").GetComponent<IconManager>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	IconManager iconManagerScript;

	void OnMouseDown() {
		if (iconManagerScript.GetIsBackKey()) {
			return;
		}
		if (pageManagerScript.GetIsDetailWindow()) {
			return;
		}
		// Sprite 1 is the pressed look and sprite 0 the normal look.
		GetComponent<SpriteRenderer>().sprite = touchChangeSprite[1];
	}

	void OnMouseExit() {
		if (pageManagerScript.GetIsDetailWindow()) {
			return;
		}
		if (iconManagerScript.GetIsBackKey()) {
			return;
		}
		// Restores the normal look when the pointer leaves before release.
		GetComponent<SpriteRenderer>().sprite = touchChangeSprite[0];
	}

	//マウスアップと判断したらページを飛ばす
	void OnMouseUpAsButton() {
		if (pageManagerScript.GetIsDetailWindow()) {
			return;
		}

		if (iconManagerScript.GetIsBackKey()) {
			return;
		}

		GetComponent<SpriteRenderer>().sprite = touchChangeSprite[0];

		GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.PAGE_ZUKAN);

		switch (iconType) {
		case ZukanDetailManager.OBJ_TYPE.GAKI:
			// GAKI passes the number 0, not a PAGE_TYPE value.
			pageManagerScript.SetNowPage(0);
			break;
		case ZukanDetailManager.OBJ_TYPE.GOODS:
			pageManagerScript.SetNowPage(PageManager.PAGE_TYPE.GOODS);
			break;
		case ZukanDetailManager.OBJ_TYPE.OMOIDE:
			pageManagerScript.SetNowPage(PageManager.PAGE_TYPE.MEMORIE);
			break;
		case ZukanDetailManager.OBJ_TYPE.LETTER:
			pageManagerScript.SetNowPage(PageManager.PAGE_TYPE.LETTER);
			break;
		case ZukanDetailManager.OBJ_TYPE.GATYA:
			pageManagerScript.SetNowPage(PageManager.PAGE_TYPE.RARE_STAR);
			break;
		default:
			break;
		}
	}
}
