/*
 * Closes the screenshot window that CameraIcon opens. It clears the popup and menu flags,
 * broadcasts the collider toggle and destroys the window. Taps are ignored while the back-key
 * popup is up.
 */
using UnityEngine;

public class CameraCloseButton : MonoBehaviour {

	void Start () {
	}

	void Update () {
	}

	void OnMouseDown(){
		if(GameObject.Find("IconManager").GetComponent<IconManager>().GetIsBackKey()){
			return;
		}

		GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.BUTTON_CANSEL);

		GameObject.Find("IconManager").GetComponent<IconManager>().SetIsPopup(false);
		GameObject.Find("IconManager").GetComponent<IconManager>().SetIsOpenMenu(false);

		GameObject.Find("SetColliderGrp").BroadcastMessage("SetBoxCollider", SendMessageOptions.DontRequireReceiver);

		// "SnsWindow" is the name CameraIcon.CreateSNSWindow gives its window, so these two files
		// must keep that name the same.
		Destroy(GameObject.Find("SnsWindow"));
	}
}
