/*
 * Shows a detail window for one catalogue id and gives it a short pop-in scale animation. SetInit
 * must run first: it looks up both managers and fills in the sprite, colour, text group, rarity
 * stars and info sprites for that id. Update then rescales the window every frame.
 */
using UnityEngine;

public class GatyaDrawDetailWindow : MonoBehaviour {

	private ZukanManager zukanManagerScript;
	private ZukanDetailManager zukanDetailManagerScript;
	
	public GameObject mainObjData;
	public Sprite star02Sprite;

	// Use this for initialization
	void Start () {

	}
	
	public void SetInit(int id) {
		zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
		zukanDetailManagerScript = GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>();
		
		//**引数のIDの情報**//
		mainObjData.GetComponent<SpriteRenderer>().sprite = zukanManagerScript.GetSprite(id);
		mainObjData.GetComponent<SpriteRenderer>().color = zukanManagerScript.GetColor(id);
		zukanDetailManagerScript.CreateTextGrp(id);
		GameObject[] star = GameObject.FindGameObjectsWithTag("RareStar");
		foreach(GameObject s in star) {
			// A star whose index is above the id's star count gets the alternate sprite. For
			// example, with a count of 3, stars with index 4 and up switch.
			if(s.GetComponent<Star>().GetIndex() > zukanDetailManagerScript.GetStarNum(id)) {
				s.GetComponent<SpriteRenderer>().sprite = star02Sprite;
			}
		}
		GameObject.Find("zukan_info01").GetComponent<SpriteRenderer>().sprite = zukanDetailManagerScript.GetGatyaDaySprite(id);
		GameObject.Find("zukan_window_info04_1").GetComponent<SpriteRenderer>().sprite = GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>().GetGatyaSeriesSprite(id);
	}

	private float moveTime;
	// Update is called once per frame
	void Update () {
		GameObject.Find("ZukanTextGrp").BroadcastMessage("ScaleUpdate", SendMessageOptions.DontRequireReceiver);
		Vector3 scale = transform.localScale;
		
		// For the first 0.1 s the scale grows by 1.5 per second, and until 0.15 s it shrinks by 3
		// per second. After that it snaps to 1, which ends the animation.
		if(moveTime < 0.1f) scale += new Vector3(1.5f, 1.5f, 0) * Time.deltaTime;
		else if(moveTime < 0.15f) scale -= new Vector3(3, 3, 0) * Time.deltaTime;
		
		if(moveTime > 0.15f) scale = new Vector3(1, 1, 0);
		
		transform.localScale = scale;
		
		moveTime += Time.deltaTime;
	}
}
