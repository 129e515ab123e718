/*
 * Shows and enables this button only when ZukanDetailManager reports full completion. A click
 * creates the completion sprite and disables the button. Then the next mouse press anywhere
 * destroys that sprite, turns the button and the four main icon colliders back on, and clears the
 * detail-window flag.
 */
using UnityEngine;

public class SetCompleteButton : MonoBehaviour {
	
	private bool createSprite;
	// Use this for initialization
	void Start () {
		if(GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>().GetIsAllComp()) {
			GetComponent<SpriteRenderer>().enabled = true;
			GetComponent<BoxCollider2D>().enabled = true;
		}
		else {
			GetComponent<SpriteRenderer>().enabled = false;
			GetComponent<BoxCollider2D>().enabled = false;
		}
	}
	
	void OnMouseUpAsButton()
	{
		if(GameObject.Find("IconManager").GetComponent<IconManager>().GetIsBackKey()) return;
		if(GameObject.Find("PageManager").GetComponent<PageManager>().GetIsDetailWindow() || createSprite)
		{
			return;
		}
		
		createSprite = true;
		GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>().CreateCompSprite();
		GetComponent<BoxCollider2D>().enabled = false;
	}
	
	void Update()
	{
		// createSprite both blocks a second click while the sprite is open and tells Update that
		// the next press should close it.
		if(createSprite && Input.GetMouseButtonDown(0))
		{
			GetComponent<BoxCollider2D>().enabled = true;
			createSprite = false;
			GameObject.Find("PageManager").GetComponent<PageManager>().SetIsDetailWindow(false);
			GameObject.Find("main_icon01").GetComponent<BoxCollider2D>().enabled=true;
			GameObject.Find("main_icon02").GetComponent<BoxCollider2D>().enabled=true;
			GameObject.Find("main_icon03").GetComponent<BoxCollider2D>().enabled=true;
			GameObject.Find("main_icon04").GetComponent<BoxCollider2D>().enabled=true;
			Destroy(GameObject.Find("AllCompSprite"));
		}
	}
}
