/*
 * Cycles a VIP icon on and off screen and opens the VIP offer window when it is tapped. Update
 * counts up to entryTime, slides the icon at 100 units per second to its on-screen point, keeps it
 * there for dispTimeMax seconds, then parks it off screen and starts counting from zero again. A
 * tap creates the window named AdPopWindow, sets IconManager's pop-up flags and restarts the
 * cycle.
 */
using UnityEngine;

public class VIP_Icon : MonoBehaviour {
	public GameObject vipObj;
	private GameObject vipData;

	private GameManager gameManagerScript;
	private IconManager iconManagerScript;

	private float time = 0.0f;
	private int minTime = 15;
	private int maxTime = 30;
	private float entryTime = 180.0f;
	private readonly float dispTimeMax = 180.0f;
	public float dispTime = 0.0f;
	
	private readonly Vector3 localMovePoint = new Vector3(247.5f, 349.5f, 0.0f);
	private readonly Vector3 localInitPosition = new Vector3(390.0f, 349.5f, 0.0f);
	
	private bool isGoal = false;

	//シーン開始
	void Start () {
		// Starting at 180 minus 15 to 30 seconds means the first slide-in begins 15 to 30 seconds
		// after the scene starts; later cycles wait the full 180.
		time = entryTime - Random.Range(minTime, maxTime + 1);
		gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();
		iconManagerScript = GameObject.Find("IconManager").GetComponent<IconManager>();
	}

	void OnMouseDown() {
		// Only one VIP window from this icon at a time.
		if(vipData != null) {
			return;
		}

		//ゲーム画面以外は動かない
		if(gameManagerScript.GetGameState() == GameManager.GAME_STATE.TITLE) {
			return;
		}
		//他のメニューを開いている場合は動かない
		if(GameObject.Find("IconManager").GetComponent<IconManager>().GetIsPopup() || 
			GameObject.Find("IconManager").GetComponent<IconManager>().GetIsOpenMenu() ||
			GameObject.Find("IconManager").GetComponent<IconManager>().GetIsOptionHelp()) {
			return;
		}
		
		//両方開いてないよ
		//VIPをアクティブ化
		vipData = Instantiate(vipObj, vipObj.transform.position + new Vector3(Camera.main.transform.position.x, 0.0f, 0.0f), Quaternion.identity);
		vipData.name = "AdPopWindow";
		vipData.transform.SetParent(Camera.main.transform);
		//ポップアップアクティブ化
		iconManagerScript.SetIsPopup(true);
		//アルファ化
		iconManagerScript.SetAlpha(true);
		//メニュー開ける様に設定
		iconManagerScript.SetIsOpenMenu(true);
		//透明化
		GameObject.Find("SetColliderGrp").BroadcastMessage("SetBoxCollider", SendMessageOptions.DontRequireReceiver);
		GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.BUTTON_OK);

		// Resets the whole cycle, so the icon returns only after a full entryTime.
		time = 0.0f;
		isGoal = false;
		dispTime = 0.0f;
		this.transform.localPosition = localInitPosition;
	}

	void Update() {
		if(time < entryTime) {
			time += Time.deltaTime;
		}

		if(time >= entryTime && isGoal == false) {
			//移動処理
			Vector3 localPosition = this.transform.localPosition;
			Vector3 localVector = localMovePoint - localPosition;
			localVector.Normalize();
			localPosition += localVector * 100.0f * Time.deltaTime;
			// Within 2.5 units the icon snaps to the point and stops, so the frame-sized steps
			// don't overshoot it.
			if(Vector3.Distance(localPosition, localMovePoint) < 2.5f) {
				localPosition = localMovePoint;
				isGoal = true;
			}

			this.transform.localPosition = localPosition;
		}

		if(isGoal) {
			dispTime += Time.deltaTime;
			// After 180 seconds on screen, it parks off screen and the wait starts over from 0.
			if(dispTime >= dispTimeMax) {
				dispTime = 0.0f;
				isGoal = false;
				time = 0.0f;
				this.transform.localPosition = localInitPosition;
			}
		}
	}
}
