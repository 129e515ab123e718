/*
 * Takes a screenshot and opens a window over the camera. A tap passes through several guards,
 * sends "TakeScreenShot" to the "postSNS" object, and then builds the window 0.1 seconds later.
 * Two states block repeat taps: the isCreate flag during that delay, and snsWindowData once the
 * window exists.
 */
using UnityEngine;

public class CameraIcon : MonoBehaviour {

	GameManager gameManagerScript;

	void Start () {
		gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();
	}
	
	void Update () {
		// The collider follows the sprite's alpha, so a faded-out icon takes no taps.
		if (GetComponent<SpriteRenderer>().color.a > 0) {
			GetComponent<BoxCollider2D>().enabled = true;
		} else {
			GetComponent<BoxCollider2D>().enabled = false;
		}
	}

	public GameObject snsWindowObj;
	GameObject snsWindowData;
	bool isCreate;

	void OnMouseDown () {
		if(GameObject.Find("IconManager").GetComponent<IconManager>().GetIsBackKey()){
			return;
		}

		if (gameManagerScript.GetGameState() == GameManager.GAME_STATE.TITLE) {
			return;
		}

		if (GetComponent<SpriteRenderer>().color.a > 0) {
			if (snsWindowData != null)
			{
				return;
			}

			// snsWindowData is still null until the Invoke fires, so this flag is what blocks a
			// second tap in the 0.1-second gap.
			if (isCreate) {return;}

			GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.BUTTON_OK);

			Debug.Log ("TakeScreenShot");
			GameObject.Find ("postSNS").SendMessage ("TakeScreenShot");
			Invoke("CreateSNSWindow", 0.1f);
			isCreate = true;
		}
	}

	void CreateSNSWindow(){
		snsWindowData = Instantiate(snsWindowObj);

		//位置調整
		snsWindowData.transform.position += new Vector3(Camera.main.transform.position.x, 0, 0);

		// Other scripts find the window by this name, so renaming it would break closing it.
		snsWindowData.name = "SnsWindow";
		snsWindowData.transform.SetParent(Camera.main.transform);

		GameObject.Find("IconManager").GetComponent<IconManager>().SetIsPopup(true);
		GameObject.Find("IconManager").GetComponent<IconManager>().SetIsOpenMenu(true);

		GameObject.Find("SetColliderGrp").BroadcastMessage("SetBoxCollider", SendMessageOptions.DontRequireReceiver);

		isCreate = false;
	}
}
