/*
 * Opens the next unread letter when the player presses the mouse over a collider tagged
 * LetterIcon. Each frame, Update turns the mouse position into a world point and collects every
 * collider under it. A press opens a detail window for the lowest letter id that is owned but not
 * yet marked tapped. It then marks that id tapped, so the next press moves on to the following
 * letter.
 */
using UnityEngine;

public class LetterIcon : MonoBehaviour {
	
	private ZukanManager zukanManagerScript;
	private ZukanDetailManager zukanDetailManagerSctipt;
	private IconManager iconManagerScript;
	private GameManager gameManagerScript;
	
	public GameObject LetterDetailWindow;
	
// Use this for initialization
	void Start () {
		gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();
		zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
		zukanDetailManagerSctipt = GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>();
		iconManagerScript = GameObject.Find("IconManager").GetComponent<IconManager>();
	}
	
// Update is called once per frame
	void Update () {
		//マウスカーソルがタッチしているか判定
		Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
		// Uses this object's own screen depth so the converted point lies on the icon's plane.
		Vector3 mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPos.z));
		Vector2 mousePos2D = new Vector2(mousePos.x, mousePos.y);
		
		Collider2D[] col = Physics2D.OverlapPointAll(mousePos2D);
		if(col.Length > 0)
		{
			foreach(Collider2D hit in col)
			{
				
				if(hit.tag == "LetterIcon")
				{
					// Runs once for each overlapping LetterIcon collider, so overlapping icons
					// lead to several calls in the same frame.
					OnMouse();
				}
			}
		}
	}
	
	void OnMouse()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if(gameManagerScript.GetGameState() == GameManager.GAME_STATE.TITLE) return;
			
			if(iconManagerScript.GetIsPopup() || iconManagerScript.GetIsOpenMenu() || iconManagerScript.GetIsBackKey()) return;
			
			for(int i=ZukanDetailManager.letterIdMin; i<=ZukanDetailManager.letterIdMax; i++)
			{
				if(zukanManagerScript.IsGet(i) && !zukanDetailManagerSctipt.GetIsTapNewMark(i))
				{
					GameObject detailData = Instantiate(LetterDetailWindow);
					detailData.transform.name = "DetailWindowData";
					detailData.GetComponent<ZukanDetailWindow>().SetLetterPosition(i);
					iconManagerScript.SetIsPopup(true);
					GameObject.Find("SetColliderGrp").BroadcastMessage("SetBoxCollider", SendMessageOptions.DontRequireReceiver);
					GameObject.Find("IconManager").GetComponent<IconManager>().SetAlpha(true);
					zukanDetailManagerSctipt.SetIsTapNewMark(i);
					// The break makes each press open at most one letter.
					break;
				}
			}
		}
	}
}
