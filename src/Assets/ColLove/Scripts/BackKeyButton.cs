/*
 * Handles the two buttons of the back-key popup. YES quits the application. NO plays the cancel
 * sound, clears the back-key flag, undoes the collider toggle and removes the popup.
 */
using UnityEngine;

public class BackKeyButton : MonoBehaviour {

	public enum BUTTONE_TYPE{
		YES,
		NO
	}

	public BUTTONE_TYPE type;

	void Start () {
	}

	void Update () {
	}

	public void Touch(){
		if (type == BUTTONE_TYPE.YES) {
			Application.Quit();
		} else {
			GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.BUTTON_CANSEL);

			GameObject.Find("IconManager").GetComponent<IconManager>().SetIsBackKey(false);
			// Sends the same collider-toggle broadcast that opening a popup sends, so this second
			// broadcast puts the colliders back.
			GameObject.Find("SetColliderGrp").BroadcastMessage("SetBoxCollider", SendMessageOptions.DontRequireReceiver);
			Destroy(GameObject.Find("BackKeyPopWindow"));
		}
	}
}
