/*
 * Holds the catalog data for 144 collection ids and the NEW-badge flags for ids 0–98, and drives
 * the badges, notices and completion screen from them. An item counts as new while its created
 * flag is set and its tapped flag is not. The menu badge stays while any id 0–98 is new, and the
 * letter icon stays while any letter id is new. Setters re-check both icons after each change.
 * Load restores the flags from PlayerPrefs and rebuilds the icons, and Save writes them back. It
 * also maps gacha ids to day and series sprites.
 */
using UnityEngine;

public class ZukanDetailManager : MonoBehaviour {
	/// <summary>
	/// Letters use ids 81 through 98 inclusive, which is 18 entries; IsShowLetterIcon scans this
	/// range and ZukanDetailWindow indexes letterSprite from it.
	/// </summary>
	public const int letterIdMin = 81;
	public const int letterIdMax = 98;
	/// <summary>
	/// Gacha entries start at id 99 (see GetGatyaGetDay), so ids 99–143 fill the rest of
	/// zukanData's 144 slots.
	/// </summary>
	private const int gatyaTypeMax = 45;

	//Detail Text Prefub
	public GameObject ZukanTextObj;

	private SoundManager soundManagerScript;

	public GameObject noticeObj;
	GameObject noticeData;
	float noticeTime;

	public GameObject letterNoticeObj;
	GameObject letterNoticeData;
	float letterNoticeTime;

	public GameObject newMarkObj;
	GameObject newMarkData;

	public GameObject letterIconObj;
	GameObject letterIconData;

	[System.Serializable]
	public class ZukanData {
		public OBJ_TYPE type;
		public string name;
		[TextArea(1,5)][SerializeField] public string explanation;
		public int starNum;
	}
	/// <summary>
	/// Indexed directly by collection id; the getters below do no range check.
	/// </summary>
	public ZukanData[] zukanData = new ZukanData[144];

	public GameManager.DAYS[] gatyaGetDay = new GameManager.DAYS[gatyaTypeMax];
	public Sprite[] gatyaDaySprite = new Sprite[8];

	/// <summary>
	/// Flags cover ids 0–98 only, so gacha ids never get NEW flags; ZukanObject skips gacha items
	/// when placing badges.
	/// </summary>
	public bool[] isCreateNewMark = new bool[99];
	string isCreateNewSaveKey = "isCreateNewMark";
	bool[] isTapNewMark = new bool[99];
	string isTapNewSaveKey = "isTapNewMark";

	public enum OBJ_TYPE {
		GAKI = 0,
		GOODS,
		OMOIDE,
		LETTER,
		GATYA,
	}

	bool isAllComplete;
	public GameObject allCompleteObj;

	bool[] isGatyaComplete = new bool[7];

	// Use this for initialization
	void Start () {
		//SoundManager Get
		soundManagerScript = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		locallizeManagerScript = GameObject.Find("localizeManager").GetComponent<localizeManager>();

		ZukanManager zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
		// With everything open, the last letter is marked as read, and this also removes the
		// badges if nothing else is pending.
		if (zukanManagerScript.isAllOpen) {
			SetIsTapNewMark(letterIdMax);
		}
	}

	// Update is called once per frame
	void Update () {
		// Each notice destroys itself after 3 seconds, and its timer resets so the next notice
		// gets the full time.
		if (noticeData != null) {
			noticeTime += Time.deltaTime;
			if (noticeTime > 3.0f) {
				Destroy(noticeData);
				noticeTime = 0.0f;
			}
		}
		if (letterNoticeData != null) {
			letterNoticeTime += Time.deltaTime;
			if (letterNoticeTime > 3.0f) {
				Destroy(letterNoticeData);
				letterNoticeTime = 0.0f;
			}
		}
	}

	public OBJ_TYPE GetCollectionType(int id) {
		return zukanData[id].type;
	}
	public int GetStarNum(int id) {
		return zukanData[id].starNum;
	}

	localizeManager locallizeManagerScript;
	public string GetNameText(int id) {
		return locallizeManagerScript.GetString(zukanData[id].name);
	}
	public string GetExplanationText(int id) {
		return locallizeManagerScript.GetString(zukanData[id].explanation);
	}

	public OBJ_TYPE GetObjType(int id) {
		return zukanData[id].type;
	}

	public void CreateTextGrp(int id) {
		GameObject obj = Instantiate(ZukanTextObj);
		obj.transform.SetParent(GameObject.Find("2DCanvas").transform, false);
		obj.name = "ZukanTextGrp";
		// DontRequireReceiver lets children without a SetInit method ignore the message instead of
		// logging an error.
		obj.BroadcastMessage("SetInit", id, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Only one notice of each kind exists at a time; calling again while one is showing does
	/// nothing and plays no sound.
	/// </summary>
	public void CreateNoticeObj(bool isLetter = false) {
		if (!isLetter) {
			if (noticeData == null) {
				noticeData = Instantiate(noticeObj);
				// The notice is shifted by the camera's x so it appears over the current view,
				// then parented to the camera so it follows it.
				noticeData.transform.position += new Vector3(Camera.main.transform.position.x, 0.0f, 0.0f);
				noticeData.transform.SetParent(Camera.main.transform);
				soundManagerScript.PlaySE(SoundManager.SE.NOTICE);
			}
		} else {
			if (letterNoticeData == null) {
				letterNoticeData = Instantiate(letterNoticeObj);
				letterNoticeData.transform.position += new Vector3(Camera.main.transform.position.x, 0.0f, 0.0f);
				letterNoticeData.transform.SetParent(Camera.main.transform);
				soundManagerScript.PlaySE(SoundManager.SE.NOTICE);
			}
		}
	}

	public bool GetIsCreateNewMark(int index) {
		return isCreateNewMark[index];
	}
	/// <summary>
	/// After the flag is set, both icons are re-checked; each is created only if it is now needed
	/// and not already present.
	/// </summary>
	public void SetIsCreateNewMark(int index) {
		isCreateNewMark[index] = true;

		CreateIconNewMark();
		CreateLetterIcon();
	}

	public bool GetIsTapNewMark(int index) {
		return isTapNewMark[index];
	}
	/// <summary>
	/// Marks the item as viewed and destroys each badge once its range has no pending item left.
	/// </summary>
	public void SetIsTapNewMark(int index) {
		isTapNewMark[index] = true;

		if (!IsShowMenuNew()) {
			if (newMarkData != null) {
				Destroy(newMarkData);
			}
		}
		if (!IsShowLetterIcon()) {
			if (letterIconData != null) {
				Destroy(letterIconData);
			}
		}
	}
	public bool IsShowMenuNew() {
		bool rc = false;
		// Stops at the first id that is created but not yet tapped.
		for (int i = 0; i < isCreateNewMark.Length; i++) {
			if (isCreateNewMark[i] && !isTapNewMark[i]) {
				rc = true;
				break;
			}
		}
		return rc;
	}
	void CreateIconNewMark() {
		if (IsShowMenuNew()) {
			if (newMarkData == null) {
				// The badge uses a fixed y and the camera's x, and is attached under main_icon03.
				newMarkData = Instantiate(newMarkObj, new Vector3(279.0f + Camera.main.transform.position.x, -313.0f, 0.0f), Quaternion.identity);
				newMarkData.transform.SetParent(GameObject.Find("main_icon03").transform);
			}
		}
	}
	public bool IsShowLetterIcon() {
		bool rc = false;
		for (int i = letterIdMin; i <= letterIdMax; i++) {
			if (isCreateNewMark[i] && !isTapNewMark[i]) {
				rc = true;
				break;
			}
		}
		return rc;
	}
	public void CreateLetterIcon() {
		if (IsShowLetterIcon()) {
			if (letterIconData == null) {
				letterIconData = Instantiate(letterIconObj);
			}
		}
	}

	public Sprite GetGatyaDaySprite(int id) {
		// The day enum is cast to an index into gatyaDaySprite, which holds 8 entries.
		return gatyaDaySprite[(int)GetGatyaGetDay(id)];
	}
	public GameManager.DAYS GetGatyaGetDay(int id) {
		// The offset turns gacha ids into array slots; for example id 100 reads gatyaGetDay[1].
		return gatyaGetDay[id - 99];
	}

	public Sprite[] gatyaInfoSprite;
	public Sprite GetGatyaSeriesSprite(int id) {
		return gatyaInfoSprite[(int)GetGatyaGetDay(id)];
	}

	/// <summary>
	/// Each flag is stored as 1 or 0 under its key prefix plus the index, for example
	/// "isCreateNewMark5".
	/// </summary>
	public void Save() {
		for (int i = 0; i < isCreateNewMark.Length; i++) {
			if (isCreateNewMark[i]) {
				PlayerPrefs.SetInt(isCreateNewSaveKey + i.ToString(), 1);
			} else {
				PlayerPrefs.SetInt(isCreateNewSaveKey + i.ToString(), 0);
			}
			if (isTapNewMark[i]) {
				PlayerPrefs.SetInt(isTapNewSaveKey + i.ToString(), 1);
			} else {
				PlayerPrefs.SetInt(isTapNewSaveKey + i.ToString(), 0);
			}
		}
		for (int i = 0; i < isGatyaComplete.Length; i++) {
			if (isGatyaComplete[i]) {
				PlayerPrefs.SetInt(isGatyaComplete + i.ToString(), 1);
			} else {
				PlayerPrefs.SetInt(isGatyaComplete + i.ToString(), 0);
			}
		}
		if (isAllComplete) {
			PlayerPrefs.SetInt("isAllComplete", 1);
		} else {
			PlayerPrefs.SetInt("isAllComplete", 0);
		}
	}
	public void Load() {
		// The index-0 key stands for the whole save; if it is missing, all NEW flags are cleared
		// and no icons are built.
		if (!PlayerPrefs.HasKey(isCreateNewSaveKey + "0")) {
			//データが無い場合は初期値を入れとく
			for (int i = 0; i < isCreateNewMark.Length; i++) {
				isCreateNewMark[i] = false;
				isTapNewMark[i] = false;
			}
		} else {
			for (int i = 0; i < isCreateNewMark.Length; i++) {
				if (PlayerPrefs.GetInt(isCreateNewSaveKey + i.ToString()) == 1) {
					isCreateNewMark[i] = true;
				} else {
					isCreateNewMark[i] = false;
				}
				if (PlayerPrefs.GetInt(isTapNewSaveKey + i.ToString()) == 1) {
					isTapNewMark[i] = true;
				} else {
					isTapNewMark[i] = false;
				}
			}
			for (int i = 0; i < isGatyaComplete.Length; i++) {
				if (PlayerPrefs.GetInt(isGatyaComplete + i.ToString()) == 1) {
					isGatyaComplete[i] = true;
				} else {
					isGatyaComplete[i] = false;
				}
			}
			if (PlayerPrefs.GetInt("isAllComplete") == 1) {
				isAllComplete = true;
			} else {
				isAllComplete = false;
			}
			// The badge icons are rebuilt from the loaded flags.
			CreateIconNewMark();
			CreateLetterIcon();
		}
	}

	public bool GetIsGatyaComplete(int index) {
		return isGatyaComplete[index];
	}
	public void SetIsGatyaComplete(int index) {
		isGatyaComplete[index] = true;
	}

	public void CheckAllComplete() {
		ZukanManager zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
		// Returns at the first id not yet collected, leaving isAllComplete unchanged; only when
		// all 144 ids are collected is the screen shown.
		for (int i = 0; i < 144; i++) {
			if (!zukanManagerScript.IsGet(i)) {
				return;
			}
		}
		isAllComplete = true;
		CreateCompSprite();
	}
	public void CreateCompSprite() {
		GameObject obj = Instantiate(allCompleteObj);
		obj.transform.position += new Vector3(Camera.main.transform.position.x, 0.0f, 0.0f);
		obj.name = "AllCompSprite";
		// Sets the detail-window flag and turns off the four main icon colliders, so they get no
		// taps while the completion sprite shows.
		GameObject.Find("PageManager").GetComponent<PageManager>().SetIsDetailWindow(true);
		GameObject.Find("main_icon01").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("main_icon02").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("main_icon03").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("main_icon04").GetComponent<BoxCollider2D>().enabled = false;
	}
	public bool GetIsAllComp() {
		return isAllComplete;
	}
}
