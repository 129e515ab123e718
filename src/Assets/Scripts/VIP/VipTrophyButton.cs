/*
 * Shows a trophy button whose sprite follows GameManager.trophyState, and opens a matching popup.
 * State 0 hides the button and blocks clicks. State n uses element n-1 of sprite, vipObj and
 * vipObj2. OnMouseDown opens nothing while vipData still refers to a live window.
 */
using UnityEngine;

public class VipTrophyButton : MonoBehaviour {

	//トロフィーボタン制御
	public SpriteRenderer spriteRender;
	public Sprite[] sprite;
	public GameManager gameManagerScript;
	public IconManager iconManagerScript;
	public GameObject[] vipObj;
	public GameObject[] vipObj2;
	private GameObject vipData;

	void Start() {
	}

	void Update() {
		if(GameManager.trophyState == 0) {
			spriteRender.enabled = false;
		}
		else {
			spriteRender.enabled = true;
			// For example, trophyState 2 shows sprite[1].
			spriteRender.sprite = sprite[(int)GameManager.trophyState - 1];
		}
	}

	void OnMouseDown() {
		if(GameManager.trophyState == 0) return;
		
		if(vipData != null) return;

		if(gameManagerScript.GetGameState() == GameManager.GAME_STATE.TITLE) return;
		
		if(GameObject.Find("IconManager").GetComponent<IconManager>().GetIsPopup() || GameObject.Find("IconManager").GetComponent<IconManager>().GetIsOpenMenu()) return;

		CreateTrophyButton();
	}

	public void CreateTrophyButton() {
		// Offsets the prefab's own position by the camera's x so the window appears in the current
		// view. It then parents the window to the camera so it moves with it.
		vipData = Instantiate(vipObj[(int)GameManager.trophyState - 1], vipObj[(int)GameManager.trophyState - 1].transform.position + new Vector3(Camera.main.transform.position.x, 0, 0), Quaternion.identity);
		vipData.name = "AdPopWindow";
		vipData.transform.SetParent(Camera.main.transform);
		iconManagerScript.SetIsPopup(true);
		iconManagerScript.SetAlpha(true);
		iconManagerScript.SetIsOpenMenu(true);
		GameObject.Find("SetColliderGrp").BroadcastMessage("SetBoxCollider", SendMessageOptions.DontRequireReceiver);

	}

	public void CreateTrophyButton2() {
		// Unlike CreateTrophyButton, this skips the popup, menu and alpha flags and the collider
		// broadcast, but plays the OK sound.
		vipData = Instantiate(vipObj2[(int)GameManager.trophyState - 1], vipObj2[(int)GameManager.trophyState - 1].transform.position + new Vector3(Camera.main.transform.position.x, 0, 0), Quaternion.identity);
		vipData.name = "AdPopWindow";
		vipData.transform.SetParent(Camera.main.transform);
		GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.BUTTON_OK);
	}


}
