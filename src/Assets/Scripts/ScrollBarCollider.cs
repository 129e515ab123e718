/*
 * Turns pointer input over the bar's collider into ScrollBar.SetPagePosition calls, following the
 * pointer for as long as a press that began over the collider lasts. A press sets isTap, and
 * Update clears it on any release. On release over the collider it plays PageManager's sound when
 * a PageManager was found. Otherwise it resets every LightObj, which also happens when the pointer
 * leaves the collider mid-drag and no PageManager exists.
 */
using UnityEngine;

public class ScrollBarCollider : MonoBehaviour 
{
	private ScrollBar scrollBarScript;
	private bool isTap;
	private PageManager pageManagerScript;
	private BoxCollider2D boxCollider2d;

	// バックボタン管理スクリプト
	private IconManager iconManagerScript;

	// Use this for initialization
	void Start () 
	{
		// PageManager is optional. When it is absent, this is the list bar, and later branches
		// test for that.
		if (GameObject.Find ("PageManager") != null)
		{
			pageManagerScript = GameObject.Find ("PageManager").GetComponent<PageManager> ();
		}
		iconManagerScript = GameObject.Find("IconManager").GetComponent<IconManager>();
		boxCollider2d = GetComponent<BoxCollider2D>();
	}

	void Update()
	{
		// This lookup runs every frame rather than being cached in Start.
		scrollBarScript = GameObject.Find ("cmn_scrollbar02").GetComponent<ScrollBar>();

		if (Input.GetMouseButtonUp(0))
		{
			isTap = false;
		}
	}
	// マウス押されたら
	void OnMouseOver()
	{
		// だがし屋に戻ってる場合
		if (pageManagerScript != null
			&& pageManagerScript.GetIsDetailWindow())
		{
			return;
		}

		// バックボタンが押されたら
		if (iconManagerScript.GetIsBackKey())
		{
			return;
		}

		// マウスからスクリーン座標に変換
		Vector3 screenPos = Camera.main.WorldToScreenPoint(this.transform.position);
		//ワールド座標に変換
		Vector3 tapPosition = Camera.main.ScreenToWorldPoint( new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPos.z));
		// This turns the tap x into an offset from the camera's x position.
		tapPosition.x -= Camera.main.transform.position.x;

		//　タップを離していなければ移動するフラグを設定
		if (Input.GetMouseButtonDown(0))
		{
			isTap = true;
		}

		if (isTap)
		{
			if (Input.GetMouseButton(0)
			    || Input.GetMouseButtonDown(0))
			{
				scrollBarScript.SetPagePosition(tapPosition);
			}
			else if (Input.GetMouseButtonUp(0))
			{
				// The knob takes its final position on release, before the sound or the light
				// reset.
				scrollBarScript.SetPagePosition(tapPosition);

				// マウスを離したときの挙動
				// ページアイコン出なら漢字出現させる
				if (pageManagerScript != null)
				{
					pageManagerScript.PlayeSe();
				}
				// ガチャのスクロールバー出なら光を揺らす
				else if (GameObject.Find ("PageManager") == null)
				{
					SetLightSwing();
				}
			}
		}
	}

	void OnMouseExit()
	{
		if (isTap)
		{
			// Leaving the collider ends the drag at once, so the knob stops following even if the
			// button is still held.
			isTap = false;

			if (GameObject.Find ("PageManager") == null)
			{
				SetLightSwing();
			}
		}
	}

	public void SetCollider(bool setState)
	{
		boxCollider2d.enabled = setState;
	}

	private void SetLightSwing()
	{
		GameObject[] lightObjData = GameObject.FindGameObjectsWithTag("LightObj");
		foreach(GameObject obj in lightObjData)
		{
			obj.GetComponent<LightObj>().Init();
		}
	}
}
