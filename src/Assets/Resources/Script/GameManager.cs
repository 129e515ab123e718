/*
 * Holds the game's central state: weekday, money and gacha-coin balances, shop and stock tables,
 * the review counter and purchase flags. Start loads its own PlayerPrefs keys and then calls Load
 * on each other manager, after which a coroutine saves everything every 3 seconds, as well as on
 * quit and on pause. Coins still flying to the counter are tracked as unacquired amounts and
 * folded into the saved balances. On Android the back key opens a single back-key window, and
 * pausing schedules a local notification for when the current sale ends.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Both balances are clamped to 0 to 999999 whenever they change through AddMoney or
	/// AddGatyaCoin.
	/// </summary>
	const int moneyMax = 999999;			//お金の上限値
	public const int needGatyaCoin = 5;		//ガチャに必要なコイン

	public string							iphoneAddress;
	public string							androidAddress;

	/// <summary>
	/// These flags are static, so any script can read them without a GameManager reference;
	/// GatyaCoinGenerate, for example, doubles its coin drops when isVIP is set.
	/// </summary>
	public static bool isVIP = false;						//VIPかのフラグ
	public static bool isAdDelete = false;						//広告削除かのフラグ
	public static bool isVipBGM = false;						//VIPBGMに変更するかのフラグ
	public static bool revivalIsTap = false;
	public static TROPHY_STATE			trophyState = TROPHY_STATE.NONE;	//トロフィーの状態
	public static readonly Color32		normalColor = new Color32( 255, 255, 255, 255 );		//通常色
	public static readonly Color32		disabledColor = new Color32( 65, 60, 55, 150 );			//ディセイブル色

	GAME_STATE						gameState = GAME_STATE.TITLE;		//ゲームの状態
	DAYS							nowDay    = DAYS.MON;				//現在の日
	/// <summary>
	/// Coin adds its value here when it spawns and subtracts it on arrival. SaveAll adds this to
	/// nowMoney, so the saved total already includes coins in flight.
	/// </summary>
	int								unacquiredMoney   = 0;				//お金売却中の所持金
	int								unacquiredGatyaCoin   = 0;			//ガチャコイン売却中の所持金
	public int								nowMoney  = 100000;					//今の所持金
	public int								gatyaCoin = 50000;					//今のガチャコイン
	public ShopInfo[]				shopTbl;							//ショップデータテーブル
	public ShiireInfo[]				shiireTbl;							//仕入れデータテーブル

	GameObject						backKeyData;						//バックキーウィンドウのオブジェクト情報
	public GameObject				backKeyObj;							//バックキーウィンドウオブジェクトpre
	bool							isShowReview = true;				//リビューを出すか
	int								reviewCount  = 0;					//リビューカウント
	public int						maxReviewCount = 10;				//リビューカウント最大数

	public GameObject[]				execManager;						//購入する時フィーバー時のエグゼマネージャ
	public GameObject				zukanManager;						//図鑑マネージャ
	public GameObject				optionManager;						//オプションマネージャ
	public GameObject				zukanDetailManager;					//図鑑詳細マネージャ
	public GameObject				charaCreateManager;					//キャラクリエイトマネージャ
	public GameObject				gomiCreateManager;					//ゴミクリエイトマネージャ
	public GameObject				omoideCreateManager;				//おもひでクリエイトマネージャ
	public GameObject[]				boxGatya;							//ガチャ
	public GameObject				dagashiManager;						//駄菓子
	/// <summary>
	/// Stays false until LoadAll has finished, and SaveAll does nothing until then, so starting
	/// values cannot overwrite saved data before it is read.
	/// </summary>
	bool							isLoad = false;
	public int						limitNum;							//リミット数(今のところウインドウ追加);
	public bool						isOpen = false;

	public GameObject				normalReviewWindowObj;				//ノーマルリビューウィンドウオブジェクト
	float							m_timer = 0.0f;						//ポップアップタイマー

	void Start () {
		LoadAll();
	}

	void Update () {

		if (Application.platform == RuntimePlatform.Android) {
			// The back key does nothing on the title screen. It defers to the SDK exit call when
			// CYReceiver asks for it, and opens at most one window, because backKeyData stays set
			// while that window object exists.
			if (Input.GetKeyDown (KeyCode.Escape)) {
				if (gameState == GAME_STATE.TITLE) {
					return;
				}
				if (CYReceiver.b_IsUseSDKExit) {
					TalkingDataGA.DoSDKCallQuit();
					return;
				}
				if (backKeyData != null) {
					return;
				}
				backKeyData = Instantiate (backKeyObj);
				backKeyData.name = "BackKeyPopWindow";
				backKeyData.transform.SetParent (GameObject.Find ("2DCanvas").transform, false);
				GameObject.Find ("IconManager").GetComponent<IconManager> ().SetIsBackKey (true);
				// Asks every object under SetColliderGrp to run SetBoxCollider, without an error
				// for objects that lack it.
				GameObject.Find ("SetColliderGrp").BroadcastMessage ("SetBoxCollider", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	public string GetIphoneAddress() {
		return iphoneAddress;
	}
	public string GetandroidAddress() {
		return androidAddress;
	}
	//曜日を１進める
	public void SetDay() {
		// Enum arithmetic: SUN + 1 is ALL, which the check below turns back to MON, so the week
		// cycles from MON to SUN.
		nowDay = nowDay + 1;
		if( nowDay > DAYS.SUN ){
			nowDay = DAYS.MON;
		}
		//開店中の割合表示を次の日にする
		if( GameObject.Find( "gacha_info_frac1" ) != null ){
			GameObject.Find( "gacha_info_deno6" ).GetComponent<GatyaNumText>().SetText();
			GameObject.Find( "gacha_info_frac1" ).GetComponent<GatyaNumText>().SetText();
		}
	}
	//今の曜日のゲッター
	public DAYS GetNowDay() {
		return nowDay;
	}
	//今の所持金のゲッター
	public int GetNowMoney() {
		return nowMoney;
	}
	//お金の足し算
	public void AddMoney( int addMoney ) {
		// Negative amounts are allowed. For example, 500 minus 800 clamps to 0, and 999000 plus
		// 5000 clamps to 999999.
		nowMoney += addMoney;
		nowMoney = Mathf.Clamp( nowMoney, 0, moneyMax );
	}
	//ガチャコインの足し算
	public void AddGatyaCoin( int addCoin ) {
		gatyaCoin += addCoin;
		gatyaCoin = Mathf.Clamp( gatyaCoin, 0, moneyMax );
	}
	//ガチャコインの所持数のゲッター
	public int GetGatyaCoin() {
		return gatyaCoin;
	}
	//売却中の所持金に加算するのか
	public void AddUnacquiredMoney( int AddNum ) {
		// Takes positive or negative amounts and is not clamped.
		unacquiredMoney += AddNum;
	}
	//売却中の所持ガチャコインに加算するのか
	public void AddUnacquiredGatyaCoin( int AddNum ) {
		unacquiredGatyaCoin += AddNum;
	}
	//ショップの開店に必要なお金のゲッター
	public int GetShopNeedMoney( int index ) {
		// These table accessors index shopTbl and shiireTbl directly, so the index must lie within
		// the arrays filled in the inspector.
		return shopTbl[index].needMoney;
	}
	//ショップのリミット数値のゲッター
	public int GetShopLimit( int index ) {
		return shopTbl[index].limit;
	}
	//ショップのステートのゲッター
	public SHOP_STATE GetShopState( int index ) {
		return shopTbl[index].state;
	}
	//ショップのステートのセッター
	public void SetShopState( int index, GameManager.SHOP_STATE setState ) {
		shopTbl[index].state = setState;
	}
	//仕入れのリミット数値のゲッター
	public int GetShiireLimitNum( int index ) {
		return shiireTbl[index].limitNum;
	}
	//仕入れが開店しているかのゲッター
	public bool GetShiireIsOpen( int index ) {
		return shiireTbl[index].isOpen;
	}
	//仕入れが開店したかのセッター
	public void SetShiireIsOpen( int index ) {
		shiireTbl[index].isOpen = true;
	}
	//リビューカウントを今のリビューカウント＋１
	public void AddReviewCount() {
		//最大カウント数になったらカウントを０にする
		++reviewCount;
		// Both branches return to MAIN. Reaching maxReviewCount only resets the counter; with the
		// default of 10, the tenth call sets it back to 0.
		if( reviewCount >= maxReviewCount ){
			SetGameState( GAME_STATE.MAIN );
			reviewCount = 0;
		}else{
			SetGameState( GAME_STATE.MAIN );
		}
	}
	//リビューを出さないようにする
	public void OffIsShowReview() {
		// SaveAll stores this choice as 0; the method then closes the window found by name and
		// returns to MAIN.
		isShowReview = false;
		Destroy( GameObject.Find( "NormalReviewWindowObj" ) );
		SetGameState( GameManager.GAME_STATE.MAIN );
	}
	//ステートのゲッター
	public GAME_STATE GetGameState() {
		return gameState;
	}
	//ステートのセッター
	public void SetGameState( GAME_STATE setState ) {
		gameState = setState;
		if( gameState == GAME_STATE.MAIN ) {
		}
	}
	//全て保存する
	void SaveAll() {
		if (isLoad == false) {
			return;
		}
		PlayerPrefs.SetInt( "nowDay", (int)nowDay );
		// Saved balances include the unacquired amounts, so coins still in flight count as
		// collected after a reload. These sums are not clamped.
		PlayerPrefs.SetInt( "nowMoney", nowMoney + unacquiredMoney );
		PlayerPrefs.SetInt( "gatyaCoin", gatyaCoin + unacquiredGatyaCoin );
		PlayerPrefs.SetInt( "reviewCount", reviewCount );
		SaveIAP();
		if( isShowReview == false ){
			PlayerPrefs.SetInt( "isShowReview", 0 );
		}else{
			PlayerPrefs.SetInt( "isShowReview", 1 );
		}
		for( int i = 0; i < shopTbl.Length; i++ ){
			// Each shop state is saved as an int under "shopTbl" plus its index, and LoadAll reads
			// it back the same way, so the order of SHOP_STATE decides what saved numbers mean.
			PlayerPrefs.SetInt( "shopTbl" + i, (int)shopTbl[i].state );
		}
		// Every other manager's Save runs on each SaveAll, so they also run every 3 seconds.
		charaCreateManager.GetComponent<CharaCreateManager>().Save();
		gomiCreateManager.GetComponent<GomiCreateManager>().Save();
		omoideCreateManager.GetComponent<OmoideCreateManager>().Save();
		for( int i = 0; i < execManager.Length; i++ ){
			execManager[i].GetComponent<ExecManager>().Save();
		}
		dagashiManager.GetComponent<DagashiManager>().Save();
		for( int i = 0; i < boxGatya.Length; i++ ){
			boxGatya[i].GetComponent<BoxGacha>().Save();
		}
		zukanManager.GetComponent<ZukanManager>().Save();
		zukanDetailManager.GetComponent<ZukanDetailManager>().Save();
		optionManager.GetComponent<OptionManager>().Save();
	}

	//IAP保存
	void SaveIAP() {
		// Booleans are stored as strings from ToString and read back with bool.Parse in LoadAll.
		PlayerPrefs.SetString( "isVIP", isVIP.ToString() );
		PlayerPrefs.SetString( "isAdDelete", isAdDelete.ToString() );
		PlayerPrefs.SetInt( "trophyState", (int)trophyState );
		PlayerPrefs.SetString( "isVipBGM", isVipBGM.ToString() );
	}
	//全て読込む
	void LoadAll() {
		//entryのときIAP
		if( PlayerPrefs.HasKey( "isVIP" ) == true ){
			isVIP = bool.Parse( PlayerPrefs.GetString( "isVIP" ) );
		}
		if( PlayerPrefs.HasKey( "isAdDelete" ) == true ){
			isAdDelete = bool.Parse( PlayerPrefs.GetString( "isAdDelete" ) );
			if( isAdDelete == true ){
				// A stored ad-removal purchase hides the banner by sending a message to the AdMob
				// object at load time.
				GameObject.Find( "AdMob" ).SendMessage("HideBanner");
			}
		}
		if( PlayerPrefs.HasKey( "isVipBGM" ) == true ){
			isVipBGM = bool.Parse( PlayerPrefs.GetString( "isVipBGM" ) );
		}
		if( PlayerPrefs.HasKey( "trophyState" ) == true ){
			trophyState = (TROPHY_STATE)PlayerPrefs.GetInt( "trophyState" );
		}
		//それ以降で
		if( PlayerPrefs.HasKey( "nowDay" ) == true ){
			// The nowDay key stands for a whole earlier save. When it exists, money, coins, the
			// review state and shop states are read too, and any missing key reads as 0.
			nowDay = (DAYS)PlayerPrefs.GetInt( "nowDay" );
			nowMoney = PlayerPrefs.GetInt( "nowMoney" );
			gatyaCoin = PlayerPrefs.GetInt( "gatyaCoin" );
			reviewCount = PlayerPrefs.GetInt( "reviewCount" );
			if( PlayerPrefs.GetInt( "isShowReview" ) == 0 ){
				isShowReview = false;
			}else{
				isShowReview = true;
			}
			for( int i = 0; i < shopTbl.Length; i++ ){
				shopTbl[i].state = (SHOP_STATE)PlayerPrefs.GetInt( "shopTbl" + i );
			}
		}
		// Other managers load after GameManager's own values and before isLoad is set and
		// autosaving starts.
		zukanManager.GetComponent<ZukanManager>().Load();
		zukanDetailManager.GetComponent<ZukanDetailManager>().Load();
		charaCreateManager.GetComponent<CharaCreateManager>().Load();
		gomiCreateManager.GetComponent<GomiCreateManager>().Load();
		omoideCreateManager.GetComponent<OmoideCreateManager>().Load();
		for( int i = 0; i < execManager.Length; i++ ){
			execManager[i].GetComponent<ExecManager>().Load();
		}
		dagashiManager.GetComponent<DagashiManager>().Load();
		for( int i = 0; i < boxGatya.Length; i++ ){
			boxGatya[i].GetComponent<BoxGacha>().Load();
		}
		optionManager.GetComponent<OptionManager>().Load();
		isLoad = true;
		//セーブ開始
		StartCoroutine( F_SaveAll() );
	}
	/// <summary>
	/// Started once at the end of LoadAll and loops for as long as the coroutine keeps running.
	/// </summary>
	IEnumerator F_SaveAll() {		//3秒毎に保存
		while( true ){
			yield return new WaitForSeconds(3);
			SaveAll();
		}
	}
	/// <summary>
	/// Saves once, after a 3-second wait.
	/// </summary>
	IEnumerator F_SaveALL2() {		//3秒後に保存
		yield return new WaitForSeconds(3);
		SaveAll();
	}
	void OnApplicationQuit() {
		SaveAll();
	}
	/// <summary>
	/// On resume, pending notifications are cancelled; on pause, the game saves and schedules one
	/// notification.
	/// </summary>
	void OnApplicationPause( bool pauseStatus ) {
		//アプリが戻ってきた時
		if( pauseStatus == false ) {
			GameObject.Find( "localNotification" ).SendMessage( "CancelLocalNotification" );
		}
		if( pauseStatus == true ){
			SaveAll();
			ExecManager execManagerScript = GameObject.Find( "ExecManager" ).GetComponent<ExecManager>();
			TimeManager timeManagerScript = GameObject.Find( "TimeManager" ).GetComponent<TimeManager>();
			localNotification localNotificationScript = GameObject.Find( "localNotification" ).GetComponent<localNotification>();
			int notificationType = 0;
			// The default delay is 18 hours (64800 seconds), used with notification type 1 when
			// the sale has finished.
			double notificationTime = 60 * 60 * 18;
			if( execManagerScript.IsFinish() == false ){
				//もう途中だったら
				notificationTime = execManagerScript.GetTime() - execManagerScript.GetElapseSec();
				notificationTime /= timeManagerScript.GetTimeSpeed();
				if( notificationTime < 1 ){
					notificationTime = 1;
				}
			}else{
				//完売してたら
				notificationType = 1;
			}
			Debug.Log( "notificationType : " + notificationType );
			Debug.Log( "notificationTime : " + notificationTime );
			// A notification is scheduled only when the push option is on, with the delay
			// truncated to whole seconds.
			if( optionManager.GetComponent<OptionManager>().GetIsPush() ){
				localNotificationScript.addLocalNotification( notificationType, (int)notificationTime );
			}
		}
	}



	//曜日ステータス
	public enum DAYS {
		MON,
		TUES,
		WEDNES,
		THURS,
		FRI,
		SATUR,
		SUN,
		/// <summary>
		/// SetDay wraps anything past SUN back to MON, so ALL is never reached through SetDay.
		/// </summary>
		ALL,
	};
	//ゲームステータス
	public enum GAME_STATE {
		TITLE,				//タイトル
		MAIN,				//メイン
	};
	//ショップステータス
	public enum SHOP_STATE {
		CLOSE,				//閉店中
		OPEN,				//開店中
		SOLD_OUT,			//完売中
	};
	//トロフィーステータス
	public enum TROPHY_STATE {
		NONE,				//なし
		GOLD,				//金
		SILVER,				//銀
		COPPER,				//銅
	};
	/// <summary>
	/// Serializable so that shop rows can be filled in the inspector. Only state is saved;
	/// needMoney and limit come from the scene.
	/// </summary>
	[System.Serializable]
	public class ShopInfo {
		public int needMoney;						//開店に必要なお金
		public int limit;							//リミット数値
		public SHOP_STATE state;					//店ステータス
	}
	/// <summary>
	/// Neither field is written by SaveAll, so isOpen set through SetShiireIsOpen is not persisted.
	/// </summary>
	[System.Serializable]
	public class ShiireInfo {
		public int limitNum;						//リミット数
		public bool isOpen;							//仕入れを購入したか
	}
}
