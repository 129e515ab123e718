/*
 * Sets this sprite from the GetFavShiire value for the id of the DetailWindowData window. When
 * that value is negative, it makes the sprite fully transparent instead.
 */
using UnityEngine;

public class SetFavShiire : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		if(GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>().GetFavShiire(GameObject.Find("DetailWindowData").GetComponent<ZukanDetailWindow>().GetId()) < 0) {
			// Alpha 0 hides the sprite while the renderer stays enabled.
			GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
		}
		else {
			GetComponent<SpriteRenderer>().sprite = GameObject.Find("DetailWindowData").GetComponent<ZukanDetailWindow>().GetShiireSprite(GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>().GetFavShiire(GameObject.Find("DetailWindowData").GetComponent<ZukanDetailWindow>().GetId()));

		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
