/*
 * Handles the YES, NO and NOT_SHOW buttons of a prompt window, chosen by the type field. YES
 * passes the address from GetandroidAddress to the ExecURL handler of postSNS. NOT_SHOW only calls
 * OffIsShowReview. NO closes the window. Every click is ignored while the back-key flag is set.
 */
using UnityEngine;

public class ReviewButton : MonoBehaviour {
	public enum BUTTONE_TYPE {
		YES,
		NO,
		NOT_SHOW
	}
	public BUTTONE_TYPE type;
	private GameManager gameManagerScript;
	public GameObject destroyObj;
	// Use this for initialization
	void Start () {
		gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnMouseDown()
	{
		if(GameObject.Find("IconManager").GetComponent<IconManager>().GetIsBackKey()) return;
		if(type == BUTTONE_TYPE.YES)
		{
			// Outside the MAIN state, YES also switches the prompt off before opening the address.
			if(gameManagerScript.GetGameState() != GameManager.GAME_STATE.MAIN)
			{
				gameManagerScript.OffIsShowReview();
			}
			GameObject.Find("postSNS").SendMessage("ExecURL", gameManagerScript.GetandroidAddress());
			
		}
		else if(type == BUTTONE_TYPE.NOT_SHOW)
		{
			gameManagerScript.OffIsShowReview();
		}
		else
		{
			// In the MAIN state, NO goes through DeleteReviewWindow to restore the main icons.
			// Otherwise it only switches to MAIN and destroys the window.
			if(gameManagerScript.GetGameState() == GameManager.GAME_STATE.MAIN)
			{
				DeleteReviewWindow();
			}
			else
			{
				gameManagerScript.SetGameState(GameManager.GAME_STATE.MAIN);
				Destroy(destroyObj);
			}
		}
	}
	
	public void DeleteReviewWindow()
	{
		IconManager iconManagerScript = GameObject.Find("IconManager").GetComponent<IconManager>();
		// If a PageManager exists, clearing its detail-window flag is enough. Otherwise an open
		// popup is cleared and the colliders are reset by broadcast.
		if(GameObject.Find("PageManager") != null)
		{
			GameObject.Find("PageManager").GetComponent<PageManager>().SetIsDetailWindow(false);
		}
		else
		{
			if(iconManagerScript.GetIsPopup())
			{
				iconManagerScript.SetIsPopup(false);
				GameObject.Find("SetColliderGrp").BroadcastMessage("SetBoxCollider", SendMessageOptions.DontRequireReceiver);
			}
		}
		GameObject.Find("main_icon01").GetComponent<BoxCollider2D>().enabled=true;
		GameObject.Find("main_icon02").GetComponent<BoxCollider2D>().enabled=true;
		GameObject.Find("main_icon03").GetComponent<BoxCollider2D>().enabled=true;
		GameObject.Find("main_icon04").GetComponent<BoxCollider2D>().enabled=true;
		Destroy(destroyObj);
	}
}
