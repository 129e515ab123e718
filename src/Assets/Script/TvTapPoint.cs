/*
 * Drives a tappable TV ad point. A timer fills up to entryTime, then the point snaps on screen,
 * and a tap opens an ad pop-up whose background matches a character chosen by weighted roll. While
 * the timer is not full, a VIP offer icon can slide in instead, once enough sessions have been
 * counted in PlayerPrefs. CreateRandomCoin hands out rewards using the chosen entry's weights.
 * SetFirstTimer and SetAdTimer start ExecManager timers, using a type that depends on VIP status.
 * Pop-up and menu state is shared through IconManager flags.
 */
using UnityEngine;

public class TvTapPoint : MonoBehaviour {
	public GameObject adTvObj;
	private GameObject adTvData;
	private ExecManager execManagerScript;
	private GameManager gameManagerScript;
	private IconManager iconManagerScript;

	public GameObject[] presentObj;

	public ZukanManager zukanManagerScript;
	public ZukanDetailManager zukanDetailManagerScript;

	/// <summary>
	/// One ad entry per character: weight sets how likely it is to be chosen, and the three random
	/// weights split its rewards among money, gacha and fever.
	/// </summary>
	[System.Serializable]
	public class AdTapInfo
	{
		public int charaId;
		public Sprite sprite;
		public int weight;
		public int randomCreateMoneyWeight;
		public int randomCreateGatyaWeight;
		public int randomFeverWeight;
	}

	public AdTapInfo[] adTapInfoList;

	public Sprite[] adSpriteBg;

	public Sprite kakinIconSprite;

	private int selectIndex = 0;

	/// <summary>
	/// Entry 0 is always eligible; entries 1 to 4 join only when ZukanManager.IsGet reports their
	/// charaId. A roll in [0, weightRate) is walked through the running weights. For example, if
	/// entry 0 has weight 1 and only entry 2 (weight 3) is owned, weightRate is 4: a roll of 0
	/// picks entry 0 and a roll of 1 to 3 picks entry 2.
	/// </summary>
	void RandomSetAd()
	{
		ZukanManager zukanManager = GameObject.Find ("ZukanManager").GetComponent<ZukanManager> ();

		// This 1 is entry 0's share of the total.
		int weightRate = 1;	// でふぉ分
		int[] creatableCharaId = new int[5];
		creatableCharaId [0] = 0;
		int creatableCount = 1;
		for (int i = 1; i < 5; i++) {
			if (zukanManager.IsGet (adTapInfoList [i].charaId)) {
				weightRate += adTapInfoList [i].weight;
				creatableCharaId [creatableCount] = i;
				creatableCount++;
			}
		}

		int rateInitValue = 0;

		int randomValue = Random.Range (0, weightRate);

		for (int i = 0; i < 5; i++) {
			rateInitValue += adTapInfoList [creatableCharaId [i]].weight;
			if (randomValue < rateInitValue) {
				GetComponent<SpriteRenderer> ().sprite = adTapInfoList [creatableCharaId [i]].sprite;
				selectIndex = creatableCharaId [i];
				break;
			}
		}
	}

	public enum CREATE_TYPE {
		MONEY,
		GATYA,
		RANDOM,
	}

	public float time = 150.0f;
	public float entryTime = 300.0f;
	public float timeSpeed = 1.0f;

	int minTime = 30;
	int maxTime = 90;

	int iOSMinTime = 30;
	int iOSMaxTime = 90;
	int AndroidMinTime = 10;
	int AndroidMaxTime = 45;
	
	int maxVipCount = 4;

	/// <summary>
	/// VIP players get entryTime 150 instead of 300. The timer starts 10 to 45 seconds short of
	/// entryTime (max+1 because an integer Random.Range excludes its upper bound), so the first ad
	/// appears after that much timeSpeed-scaled play.
	/// </summary>
	void Start () {

		// The Android range is used here.
		minTime = AndroidMinTime;
		maxTime = AndroidMaxTime;
		if(GameManager.isVIP == true) {
			entryTime = 150.0f;
		}
		time = entryTime - Random.Range(minTime, maxTime + 1);
		execManagerScript = GameObject.Find("AdExecManager").GetComponent<ExecManager>();
		GameObject.Find("AdExecManager").GetComponent<ExecManager>().SetExecObject(this.gameObject);
		gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();
		iconManagerScript = GameObject.Find("IconManager").GetComponent<IconManager>();

		RandomSetAd ();

		// While new mark 98 is untapped and no trophy is owned, each start adds one to the stored
		// vipCount, capped at 4; from the fourth start onward, the VIP icon is armed for this
		// session.
		if (zukanDetailManagerScript.GetIsTapNewMark (98) &&
			GameManager.trophyState == GameManager.TROPHY_STATE.NONE) {

			vipCount = PlayerPrefs.GetInt ("vipCount");
			if (vipCount < maxVipCount) {
				vipCount++;
				PlayerPrefs.SetInt ("vipCount", vipCount);
			}
			if (vipCount >= maxVipCount) {
				isVipShow = true;
			}
		}
	}

	bool isTimerOn = false;

	public GameObject vipObj;
	private GameObject vipData;

	int vipCount = 0;
	bool isVipShow = false;

	/// <summary>
	/// The on-screen point and the off-screen parking spot, both at the same height.
	/// </summary>
	readonly Vector3 localMovePoint = new Vector3 (-248.5f, 353.5f, 0.0f);
	readonly Vector3 localInitPosition = new Vector3(-400.0f, 353.5f, 0.0f);

	float vipDeleteCount = 0;
	float vipShowCount = 0;

	/**
	 * 出現確率(ここを大きくする程出現率が上がる)
	 */
	public int interstitialProb = 80;

	void Update () {
		//ゲーム状態を判断 / ゲームをプレイしていない場合は通さない
		if(gameManagerScript.GetGameState() == GameManager.GAME_STATE.TITLE) {
			return;
		}

		// Time stops growing at entryTime, so a full timer stays full until a tap resets it.
		if(time < entryTime) {
			time += Time.deltaTime * timeSpeed;
		}
		//メニューを開いている場合は当たり判定を停止
		if(iconManagerScript.GetIsPopup() || iconManagerScript.GetIsOpenMenu()) {
			GetComponent<BoxCollider2D>().enabled = false;
		} else{
			GetComponent<BoxCollider2D>().enabled = true;
		}

		Vector3 localPosition = this.transform.localPosition;

		// A full timer takes priority over the VIP icon unless the icon is armed: the ad icon is
		// shown at once, and the VIP logic below is skipped.
		if (time >= entryTime && isVipShow == false) {
			GetComponent<SpriteRenderer> ().enabled = true;
			this.transform.localPosition = localMovePoint;
			return;
		}

		// After 15 seconds of this session, the sprite switches to kakinIconSprite and slides
		// toward localMovePoint at 100 units per second. On arrival, the stored count goes back to
		// 0, so four more starts are needed next time. After 90 more seconds, it parks off screen
		// and disarms.
		if(zukanDetailManagerScript.GetIsTapNewMark(98) && 
			GameManager.trophyState == GameManager.TROPHY_STATE.NONE) {

			if (isVipShow == true) {
				vipShowCount += Time.deltaTime;
				if (vipShowCount >= 15.0f) {
					GetComponent<SpriteRenderer> ().sprite = kakinIconSprite;
					Vector3 localVector = localMovePoint - localPosition;
					localVector.Normalize ();
					localPosition += localVector * 100.0f * Time.deltaTime;
					if (Vector3.Distance (localPosition, localMovePoint) < 2.5f) {
						localPosition = localMovePoint;
						if (vipCount != 0) {
							vipCount = 0;
							PlayerPrefs.SetInt ("vipCount", vipCount);
						}
					}
					GameObject.Find ("TvTapPoint").GetComponent<SpriteRenderer> ().enabled = true;
					this.transform.localPosition = localPosition;
					vipDeleteCount += Time.deltaTime;
					if (vipDeleteCount >= 90.0f) {
						localPosition = localInitPosition;
						this.transform.localPosition = localPosition;
						isVipShow = false;
					}
				}
			}
			// While this condition holds, the hide step below is skipped, even when the icon is
			// not armed.
			return;
		}
		// 非表示処理
		GameObject.Find ("TvTapPoint").GetComponent<SpriteRenderer> ().enabled = false;
		localPosition = localInitPosition;

		this.transform.localPosition = localPosition;
	}

	void Exec() {
	}

	public void ExecFromLoad() {
	}

	void OnMouseDown() {
		// Only one ad window from this point at a time.
		if(adTvData != null) {
			return;
		}

		//ゲーム画面以外は動かない
		if(gameManagerScript.GetGameState() == GameManager.GAME_STATE.TITLE) {
			return;
		}
		//他のメニューを開いている場合は動かない
		if(GameObject.Find("IconManager").GetComponent<IconManager>().GetIsPopup() || GameObject.Find("IconManager").GetComponent<IconManager>().GetIsOpenMenu()) {
			return;
		}

		//両方開いてないよ
		//AdTvをアクティブ化
		if (time >= entryTime) {
			time = 0.0f;

			adTvData = Instantiate(adTvObj, adTvObj.transform.position + new Vector3(Camera.main.transform.position.x, 0.0f, 0.0f), Quaternion.identity);
			// Named AdPopWindow so VipButton can find and destroy it by that name.
			adTvData.name = "AdPopWindow";
			// Spawned at the camera's x offset and parented to the camera, so it stays on screen
			// as the view scrolls.
			adTvData.transform.SetParent(Camera.main.transform);
			adTvData.GetComponent<SpriteRenderer>().sprite = adSpriteBg [selectIndex];
			//ポップアップアクティブ化
			iconManagerScript.SetIsPopup(true);
			//アルファ化
			iconManagerScript.SetAlpha(true);
			//メニュー開ける様に設定
			iconManagerScript.SetIsOpenMenu(true);
			//透明化
			GameObject.Find("SetColliderGrp").BroadcastMessage("SetBoxCollider", SendMessageOptions.DontRequireReceiver);
			//音を鳴らす
			GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.TV_TAP);
		} else {
			isVipShow = false;
			vipCount = 0;
			PlayerPrefs.SetInt("vipCount", vipCount);
			vipData = Instantiate(vipObj, vipObj.transform.position + new Vector3(Camera.main.transform.position.x, 0.0f, 0.0f), Quaternion.identity);
			vipData.name = "AdPopWindow";
			vipData.transform.SetParent(Camera.main.transform);
			iconManagerScript.SetIsPopup(true);
			iconManagerScript.SetAlpha(true);
			iconManagerScript.SetIsOpenMenu(true);
			GameObject.Find("SetColliderGrp").BroadcastMessage("SetBoxCollider", SendMessageOptions.DontRequireReceiver);
			GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.TV_TAP);
		}

		// Both branches send the point back off screen.
		this.transform.localPosition = localInitPosition;

	}

	/// <summary>
	/// Without isRandom, the first call ever triggers fever and stores the "fever" key. Later calls
	/// roll over the sum of the three weights; for example, with weights 5, 3 and 2, a roll of 0 to
	/// 4 gives presentObj[0], 5 to 7 gives presentObj[1], and 8 to 9 gives fever. Each non-random
	/// call then picks a new character.
	/// </summary>
	public void CreateRandomCoin(bool isRandom = false) {
		if(!isRandom) {
			//必ず動くもの
			if(!PlayerPrefs.HasKey("fever")) {
				GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>().SetIsFever();
				PlayerPrefs.SetInt("fever", 1);
			} else {
				int totalWeight = adTapInfoList [selectIndex].randomCreateMoneyWeight + 
					adTapInfoList [selectIndex].randomCreateGatyaWeight + 
					adTapInfoList [selectIndex].randomFeverWeight;

				int randomValue = Random.Range (0, totalWeight);

				int rateLine = adTapInfoList [selectIndex].randomCreateMoneyWeight;
				if (randomValue < rateLine) {
					Instantiate(presentObj[0]);
					RandomSetAd ();
					return;
				}
				rateLine += adTapInfoList [selectIndex].randomCreateGatyaWeight;
				if (randomValue < rateLine) {
					Instantiate(presentObj[1]);
				} else {
					GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>().SetIsFever();
				}
			}
			RandomSetAd ();
			return;
		}
		// Goes on with a chance of interstitialProb percent; at 80, rolls 0 to 79 continue.
		if (Random.Range (0, 100) >= interstitialProb) {
			return;
		}

		//必ずではないので確率がある
		int randomValue2 = Random.Range(0, (adTapInfoList[selectIndex].randomCreateMoneyWeight + adTapInfoList[selectIndex].randomCreateGatyaWeight));

		// This works out to the gacha weight. For example, with money 6 and gacha 4, rolls 0 to 3
		// give presentObj[3], and rolls 4 to 9 give presentObj[4] for VIP or presentObj[2]
		// otherwise. This path keeps the current character.
		int rateLine2 = (adTapInfoList [selectIndex].randomCreateMoneyWeight + adTapInfoList [selectIndex].randomCreateGatyaWeight)  - adTapInfoList [selectIndex].randomCreateMoneyWeight;
		if(randomValue2 < rateLine2) {
			Instantiate(presentObj[3]);
		} else if(GameManager.isVIP == true) {
			Instantiate(presentObj[4]);
		} else {
			Instantiate(presentObj[2]);
		}
	}

	/// <summary>
	/// Registers this object with ExecManager, then starts the MINIMUM timer for VIP players and
	/// the REGULAR one for others.
	/// </summary>
	public void SetFirstTimer() {
		//タイマーのデリゲート登録
		GameObject.Find("AdExecManager").GetComponent<ExecManager>().SetExecObject(this.gameObject);
		if(GameManager.isVIP == true) {
			GameObject.Find("AdExecManager").GetComponent<ExecManager>().StartExec((int)ExecManager.EXEC_TYPE.MINIMUM);
		} else {
			GameObject.Find("AdExecManager").GetComponent<ExecManager>().StartExec((int)ExecManager.EXEC_TYPE.REGULAR);
		}
	}

	/// <summary>
	/// Restarts the timer only after SetIsTimerOn(true) has been called.
	/// </summary>
	public void SetAdTimer() {
		//タイマーON
		if(isTimerOn == true) {
			if(GameManager.isVIP == true) {
				GameObject.Find("AdExecManager").GetComponent<ExecManager>().StartExec((int)ExecManager.EXEC_TYPE.MINIMUM);
			} else {
				GameObject.Find("AdExecManager").GetComponent<ExecManager>().StartExec((int)ExecManager.EXEC_TYPE.REGULAR);
			}
		}
	}

	public void SetIsTimerOn(bool setState) {
		isTimerOn = setState;
	}
}
