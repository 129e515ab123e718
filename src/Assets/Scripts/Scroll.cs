/*
 * Scrolls this group horizontally between its starting x and that x minus scrollRange, driven by a
 * drag, by holding one of the two arrow objects, or by the scroll bar, and shows each arrow only
 * while the group can still move that way. Each frame it converts the pointer into world space,
 * and a pointer y above 410 or below -190 counts as outside the scroll area. ScrollBar reads
 * GetMoveRate to place its knob. While SetIsTapScrollBar(true) holds, the roles reverse and the
 * group follows the bar's move rate. SetIsScroll(false) freezes every part of Update.
 */
using UnityEngine;

public class Scroll : MonoBehaviour 
{
	/// <summary>
	/// The largest x allowed; scrolling only moves the group from here down to scrollPositionMin -
	/// scrollRange.
	/// </summary>
	private float	scrollPositionMin;
	/// <summary>
	/// GetMoveRate divides by this value, so a range of zero gives a non-finite rate.
	/// </summary>
	public float	scrollRange;
	private ScrollBar scrollBarScript;
	private bool	isTapScrollBar;
	private bool	isTapDown;

	// 左右の矢印オブジェクト
	public GameObject[] arrowData;

	// バックボタン管理スクリプト
	private IconManager iconManagerScript;

	// 画面タップ座標
	private Vector3 touchPosition = Vector3.zero;

	// 画面タップ時のオブジェクト座標
	private Vector3 startMyPosition = Vector3.zero;

	// スクロールするかしないか
	private bool isScroll = true;

	// Use this for initialization
	void Start () 
	{
		// 開始時の位置を格納する
		scrollPositionMin = this.transform.localPosition.x;
		// 使用するスクリプトの取得
		scrollBarScript = GameObject.Find ("cmn_scrollbar02").GetComponent<ScrollBar>();
		// Both lookups run once, and Update uses the results without null checks.
		iconManagerScript = GameObject.Find ("IconManager").GetComponent<IconManager>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// バックボタンが押されたら
		if (iconManagerScript.GetIsBackKey())
		{
			return;
		}
		
		if (!isScroll)
		{
			return;
		}

		Vector3 pos = this.transform.localPosition;

		// オブジェクトが左端の場合、矢印を表示しないようにする
		if (pos.x >= this.scrollPositionMin)
		{
			// Pressing arrow 0 raises x, so its alpha drops to 0 once x reaches the upper bound.
			arrowData[0].GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		}
		// そうでない場合
		else
		{
			arrowData[0].GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}

		// オブジェクトが右端の場合、矢印を表示しないようにする
		if (pos.x <= this.scrollPositionMin - scrollRange)
		{
			// Pressing arrow 1 lowers x, so it hides once x reaches the lower bound.
			arrowData[1].GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		}
		// そうでない場合
		else
		{
			arrowData[1].GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}


		// スクロールバーにタップされているかタップが切られているかの検知
		// オブジェクトのスクリーン座標を取得する
		Vector3 screenPos = Camera.main.WorldToScreenPoint(this.transform.localPosition);
		// タップされているかの検査
		Vector3 tapPosition = Camera.main.ScreenToWorldPoint( new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPos.z));

		// アイコンタップ時にシャッフルを行わないようにする
		if (tapPosition.y > 410.0f
			|| tapPosition.y < -190.0f)
		{
			// A pointer outside the band drops any drag in progress, and a pointer inside the band
			// clears the bar flag, so the bar can drive the group only while the pointer stays
			// outside the band.
			isTapDown = false;
		}
		else
		{
			isTapScrollBar = false;
		}

		if (!isTapScrollBar)
		{
			// アイコンタップ時にシャッフルを行わないようにする
			if (tapPosition.y > 410.0f
				|| tapPosition.y < -190.0f)
			{
				return;
			}

			// 矢印を押した場合
			if (arrowData[0].GetComponent<Arrow>().GetIsTap())
			{
				// At 700 units per second, a 60 fps frame adds about 11.7. The early return skips
				// the drag code and the final clamp, so this branch clamps for itself.
				pos.x += 700.0f * Time.deltaTime;
				pos.x = Mathf.Clamp(pos.x, this.scrollPositionMin - scrollRange, this.scrollPositionMin);
				this.transform.localPosition = pos;
				return;

			}

			// 矢印を押した場合
			if (arrowData[1].GetComponent<Arrow>().GetIsTap())
			{
				pos.x -= 700.0f * Time.deltaTime;
				pos.x = Mathf.Clamp(pos.x, this.scrollPositionMin - scrollRange, this.scrollPositionMin);
				this.transform.localPosition = pos;
				return;
			}

			// タッチしたときに
			if (Input.GetMouseButtonDown(0))
			{
				// The drag anchors on press, and while the button is held x = start + pointer
				// delta. For example, start x 0, press at 100 and pointer now at 40 give x = -60.
				this.touchPosition = tapPosition;
				this.startMyPosition = pos;
				this.isTapDown = true;
			}

			if (Input.GetMouseButton(0)
				&& this.isTapDown)
			{
				// キャラの位置を設定する
				pos.x = this.startMyPosition.x + (tapPosition.x - this.touchPosition.x);
			}

			// ボタンを離したら
			if (Input.GetMouseButtonUp(0) && isTapDown)
			{
				// When a drag ends, Init is called on every object tagged LightObj.
				GameObject[] lightObjData = GameObject.FindGameObjectsWithTag("LightObj");
				foreach(GameObject obj in lightObjData)
				{
					obj.GetComponent<LightObj>().Init();
				}
				isTapDown = false;
			}
		}
		// スクロールバータップ中
		else
		{
			// This is the inverse of GetMoveRate. A bar rate of 0.5 with a range of 1000 puts x
			// 500 below the start.
			pos.x = scrollPositionMin - (scrollBarScript.GetMoveRate() * scrollRange);
		}


		// Whichever input set x, this clamp keeps it within [min - range, min].
		pos.x = Mathf.Clamp(pos.x, this.scrollPositionMin - scrollRange, this.scrollPositionMin);
		this.transform.localPosition = pos;
	}

	// タップの動きを関数にする
	public float GetMoveRate()
	{
		// Gives 0 at the start and 1 at full scroll, and Abs is needed because x only moves below
		// the start. For example, x -250 from a start of 0 with a range of 1000 gives 0.25.
		return Mathf.Abs( (this.transform.localPosition.x - scrollPositionMin) / scrollRange);
	}

	// スクロールタップ状態の設定
	public void SetIsTapScrollBar(bool setState)
	{
		isTapScrollBar = setState;
	}

	// スクロールタップ状態の取得
	public bool GetIsTapScrollBar()
	{
		return isTapScrollBar;
	}

	// スクロールのオンオフ
	public void SetIsScroll(bool setState)
	{
		isScroll = setState;
	}
}
