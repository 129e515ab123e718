/*
 * A button that tints while pressed and calls TapRevival on its parent VipButton. With no network
 * it only asks IAPManager to show a connection error. Otherwise it tints, plays the OK sound and
 * calls TapRevival. Releasing restores the colour saved in Start.
 */
using UnityEngine;

public class VipRevivalButton : MonoBehaviour {

	private Color color;
	public Color pressColor;

	void Start() {
		color = GetComponent<SpriteRenderer>().color;
	}

	void Update() {

	}

	void OnMouseDown() {
		if (GameObject.Find("IconManager").GetComponent<IconManager>().GetIsBackKey()) return;

		if (Application.internetReachability == NetworkReachability.NotReachable) {
			Debug.Log("NetworkReachability.NotReachable");
			GameObject.Find("IAPManager").SendMessage("ShowConnectErrorDialog");
			return;
		}
		GetComponent<SpriteRenderer>().color = pressColor;


		GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.BUTTON_OK);
		transform.parent.GetComponent<VipButton>().TapRevival();
	}

	void OnMouseUp() {
		GetComponent<SpriteRenderer>().color = color;
	}
}
