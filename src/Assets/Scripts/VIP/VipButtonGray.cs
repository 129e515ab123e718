/*
 * Each frame, shows the image only while its flag is on: GameManager.isVIP when isVip is set,
 * otherwise GameManager.isAdDelete.
 */
using UnityEngine;
using UnityEngine.UI;

public class VipButtonGray : MonoBehaviour {

	public Image image;
	public bool isVip;

	private void Start() {
	}

	void Update() {
		Debug.Log("Gray");
		if (isVip) {
			if (GameManager.isVIP) {//GameマネージャーのVIPフラグがオンになったら回復
				image.enabled = true;
			} else {
				image.enabled = false;
			}
		} else {
			if (GameManager.isAdDelete) {
				image.enabled = true;
			} else {
				image.enabled = false;
			}
		}
	}
}
