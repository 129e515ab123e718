using UnityEngine;

public class SetFavDay : MonoBehaviour {

// Use this for initialization
	void Start () {
		// Needs DetailWindowData and CharaCreateManager to exist at Start. The day sprite follows
		// the id being shown.
		GetComponent<SpriteRenderer>().sprite = GameObject.Find("DetailWindowData").GetComponent<ZukanDetailWindow>().GetDaySprite(GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>().GetFavDay(GameObject.Find("DetailWindowData").GetComponent<ZukanDetailWindow>().GetId()));
	}
	
// Update is called once per frame
	void Update () {
		
	}
}
