/*
 * Places a scroll-bar knob between its starting x and that x plus moveRange, in one of two modes.
 * In list mode it mirrors Scroll's move rate unless the bar is being dragged. During a drag,
 * SetPagePosition moves the knob and tells Scroll to follow it. In page mode the knob snaps to one
 * of pageMax evenly spaced slots and reports the nearest slot to PageManager.
 */
using UnityEngine;

public class ScrollBar : MonoBehaviour 
{
	private Scroll scrollScript;
	private float  scrollPositionMin;
	private PageManager pageManagerScript;

	public bool isPageUi;
	public float moveRange = 100.0f;
	public int pageMax = 16;
	private float pageRange;
	// Use this for initialization
	void Start () 
	{
		scrollPositionMin = this.transform.localPosition.x;
		if (!isPageUi)
		{
			scrollScript = GameObject.Find("ScrollGrp").GetComponent<Scroll>();
		}
		else
		{
			pageManagerScript = GameObject.Find("PageManager").GetComponent<PageManager>();
			// This is the slot spacing. With the defaults it is 100 / 16 = 6.25 per page.
			pageRange = moveRange / pageMax;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		Vector3 pos = this.transform.localPosition;

		if (!isPageUi)
		{
			// タップしているかのチェック
			if (!scrollScript.GetIsTapScrollBar())
			{
				// Skipped during a bar drag, so the knob is not pulled back toward the group's
				// position.
				pos.x = scrollPositionMin + (scrollScript.GetMoveRate() * moveRange);
			}
		}
		else
		{
			pos.x = scrollPositionMin + (pageRange * pageManagerScript.GetNowPage());
		}
		this.transform.localPosition = pos;
	}

	public float GetMoveRate()
	{
		// For example, a knob 25 right of its start with a moveRange of 100 gives 0.25, which
		// Scroll reads.
		return Mathf.Abs((this.transform.localPosition.x - scrollPositionMin) / moveRange);
	}

	// ポジションをタッチ位置に設定する
	public void SetPagePosition(Vector3 touchPosition)
	{
		Vector3 pos = this.transform.localPosition;

		if (!isPageUi)
		{
			scrollScript.SetIsTapScrollBar(true);
			// The touch x is written straight into the local x, then clamped to the knob's range.
			pos.x = touchPosition.x;
			pos.x = Mathf.Clamp(pos.x, this.scrollPositionMin,  this.scrollPositionMin + moveRange);
		}
		else
		{
			pos.x = touchPosition.x;
			float range = 0.0f;
			float minRange = 0.0f;
			int nowPage = 0;
			for (int i = 0; i < pageMax; i ++)
			{
				// This finds the nearest slot. With a spacing of 6.25, a touch 20 right of the
				// start picks slot 3 at 18.75. The i == 0 test seeds the minimum, and on a tie the
				// lower index wins.
				range = Vector3.Distance(pos, new Vector3(scrollPositionMin + (pageRange * i), pos.y, pos.z));
				
				if (i == 0
				    || minRange > range)
				{
					minRange = range;
					nowPage = i;
				}
			}
			
			pageManagerScript.SetNowPage(nowPage);
			pos.x = Mathf.Clamp(pos.x, this.scrollPositionMin,  this.scrollPositionMin + moveRange);
		}

		this.transform.localPosition = pos;
	}
}
