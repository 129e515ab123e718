/*
 * Drives one wandering character: an entrance hop from its spawn point, then a loop of idle waits,
 * wobbling walks toward random targets and double hops, until the player taps it or it enters the
 * kare state. Update moves the object each frame by adding movePower to newPosition, after
 * UpdateNormalMove's state machine has adjusted both; in the kare state GakiCommon drives the
 * motion instead. A tapped character flies off in GO_OUT until it leaves CharaData's dead bounds
 * and is destroyed. SetIsLoad (for restored characters), SetScreenPoint and SetInit need to run
 * before Start, because Start and SetInit read isLoad, isLeft and the spawn position.
 */
using UnityEngine;

public class Riman : MonoBehaviour
{
	// 動く状態
	private CharaData.MOVE_STATE moveState;

	// 動くスピード
	private float moveSpeed;

	// 地面の高さ
	private float floorPositionY;

	//向き
	private Vector3 moveDirec = Vector3.zero;

	//向かう力
	private Vector3 movePower = Vector3.zero;

	//最初に与えた力
	private Vector3 startPower = Vector3.zero;

	//移動量
	private Vector3 movePoint = Vector3.zero;

	//生まれた時の移動時間
	private float moveTime;

	//ふらふら用タイマー
	private float swingTime;

	//出現時移動用タイマー
	private float moveCount;

	//生成する硬貨
	public GameObject coinObj;

	//性格データ
	private CharaData charaDataScript;

	//自分のID
	private int myId;

	//枠外判定用の移動する向き
	private Vector3 newPosition = Vector3.zero;

	//画面左で出現しているかどうか
	private bool isLeft;

	//時計回りか反時計回りか
	private bool isRotationDirec;

	//GakiCommonスクリプト
	private GakiCommon gakiCommonScript;

	//カレーにしているかどうか
	private bool isKare;

	//ExecManagerスクリプト
	private ExecManager execManagerScript;

	//CharaCreateManagerスクリプト
	private CharaCreateManager charaCreateManagerScript;

	//ロード中かどうか
	private bool isLoad;

	//GameManagerスクリプト
	private GameManager gameManagerScript;


	/// <summary>
	/// Must be called before SetInit and Start, since both branch on isLoad. A restored character
	/// skips the entrance and starts idle at a random spot.
	/// </summary>
	public void SetIsLoad()
	{
		//生成されたのではなくロードされて生成されていることを通知
		isLoad = true;
	}


	/// <summary>
	/// Runs before the first Update and after SetInit has placed the object, so the saved floor
	/// height is the spawn height. A fresh spawn gets an entrance push of 30 to 50 sideways and 170
	/// to 200 upward. Only the side of the create point relative to the spawn x is used here, to
	/// flip the sideways push toward it. A restored character keeps movePower at zero, which
	/// SetTextureDirec treats as rightward.
	/// </summary>
	void Start()
	{
		//GameManagerスクリプトを取得
		gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();

		//性格データスクリプトを取得
		charaDataScript = GameObject.Find("CharaData").GetComponent<CharaData>();

		//ExecManagerスクリプトを取得
		execManagerScript = GameObject.Find("ExecManager").GetComponent<ExecManager>();

		//CharaCreateManagerスクリプトを取得
		charaCreateManagerScript = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>();


		//ロードされていなければ
		if (isLoad == false)
		{
			//ガキが生まれた時に向かう目標地点を決める
			movePoint = charaDataScript.GetCreatePoint(isLeft) + new Vector3(Random.Range(-20.0f, 20.0f), Random.Range(-20.0f, 20.0f), 0.0f);

			//出現時に動く機能で使用する地面の高さを保存
			floorPositionY = transform.position.y;

			//生まれた時のガキの移動する力を決めておく
			movePower = new Vector3(Random.Range(30.0f, 50.0f), Random.Range(170.0f, 200.0f), 0.0f);

			//目標地点が左にあるときは左右反転
			if (movePoint.x - transform.position.x < 0.0f)
			{
				movePower.x *= -1.0f;
			}
		}


		//起き上がりの指定
		SetTextureDirec(movePower.x);
	}


	/// <summary>
	/// 画面左で生べているかどうかを受け取る関数
	/// </summary>
	/// <param name="setState"></param>
	public void SetScreenPoint(bool setState)
	{
		isLeft = setState;
	}


	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="setId"></param>
	public void SetInit(int setId)
	{
		// GakiCommon is cached here because the tap path and OnIsKare may need it before Start. A
		// fresh spawn gets an entrance position for its side, with an even chance of a far x: 780
		// to 850 on the right side, or the negated x on the left. A restored character is placed
		// anywhere in its side's idle area and goes straight to SET_MOVE_POINT.
		gakiCommonScript = GetComponent<GakiCommon>();
		//自分のIDを保存
		myId = setId;

		//setIndexに対応するガキのスプライトを設定
		GetComponent<SpriteRenderer>().sprite = GameObject.Find("ZukanManager").GetComponent<ZukanManager>().GetSprite(setId);

		//生成場所を変数として宣言
		Vector3 setPosition = new Vector3(0.0f, 0.0f, 0.0f);

		//ロードされていなければ
		if (isLoad == false)
		{
			//初期位置を決める
			if (isLeft == false)
			{
				//画面左に生まれるなら右側から飛び出す
				setPosition = new Vector3(Random.Range(300.0f, 310.0f), Random.Range(120.0f, 70.0f), 0.0f);

				//低確率で外側から飛び出る
				if (Random.Range(0, 100) < 50)
				{
					setPosition.x = Random.Range(780.0f, 850.0f);
				}
			}
			else
			{
				//画面左に生まれるなら右側から飛び出す
				setPosition = new Vector3(Random.Range(150.0f, 250.0f), Random.Range(80.0f, 100.0f), 0.0f);
				//低確率で外側から飛び出る
				if (Random.Range(0, 100) < 50)
				{
					setPosition.x = -setPosition.x;
				}
			}
		}
		else    //ロードされたのなら
		{
			//初期位置を決める
			if (isLeft == false)
			{
				//画面左に生まれるなら右側から飛び出す
				setPosition = new Vector3(Random.Range(365.0f, 675.0f), Random.Range(-30.0f, 60.0f), 0.0f);
			}
			else
			{
				//画面左に生まれるなら右側から飛び出す
				setPosition = new Vector3(Random.Range(-85.0f, 85.0f), Random.Range(-123.0f, 59.0f), 0.0f);
			}

			//移動状態を移動中に変える
			moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
		}

		//座標設定
		transform.position = setPosition;
	}


	/// <summary>
	/// Works in two passes each frame. The first is movement: the normal state machine plus
	/// movePower, or GakiCommon's kare motion. The second is either the GO_OUT flight or the check
	/// that switches to kare once ExecManager's elapsed seconds reach
	/// CharaCreateManager.kareChangeTime.
	/// </summary>
	void Update()
	{
		newPosition = transform.position;

		//カレーにしていないならいつもの動き
		if (isKare == false && moveState != CharaData.MOVE_STATE.GO_OUT)
		{
			// UpdateNormalMove may change movePower and may also move newPosition directly; the
			// movePower step below is applied after it.
			UpdateNormalMove();

			//移動量を元に動かす
			newPosition += movePower * Time.deltaTime;

			//座標設定
			transform.position = newPosition;

			//ふらふらタイマー
			swingTime += Time.deltaTime;
		}
		else
		{
			//カレーにされた時の動き
			if (moveState != CharaData.MOVE_STATE.GO_OUT)
			{
				gakiCommonScript.SetKareMoveUpdate();
			}
		}


		//外に向かう動き
		if (moveState == CharaData.MOVE_STATE.GO_OUT)
		{
			//移動
			newPosition += moveDirec * moveSpeed * Time.deltaTime;
			// Speed decays 3% per frame only while above 300. From 2600 it falls under 300 after
			// about 71 frames and then stays constant. The sway below starts once the speed is
			// under 400.
			if (moveSpeed > 300.0f)
			{
				moveSpeed *= 0.97f;
			}

			//回転
			if (moveSpeed < 400)
			{
				transform.rotation = Quaternion.Euler(0, 0, Mathf.Sin(20 * swingTime) * 20);
			}

			moveTime += Time.deltaTime;

			//重力
			newPosition += movePower * Time.deltaTime;

			//座標設定
			transform.position = newPosition;

			//ふらふらタイマー
			swingTime += Time.deltaTime;

			//画面外から外れたら消滅
			if (newPosition.y > CharaData.deadPointMax.y ||
				newPosition.y < CharaData.deadPointMin.y ||
				newPosition.x < CharaData.deadPointMin.x ||
				newPosition.x > CharaData.deadPointMax.x)
			{
				// Leaving any side of CharaData's dead rectangle ends the character; this is the
				// only Destroy in this class.
				Destroy(gameObject);
			}
		}
		else
		{
			//カレーになっていないなら14時間経つとカレーになる
			if (isKare == false)
			{
				// Stops all motion, uprights the sprite, hands motion to GakiCommon and swaps in
				// the id's kare sprite. Setting isKare keeps this from running again.
				if (execManagerScript.GetElapseSecFromEnd() >= CharaCreateManager.kareChangeTime)
				{
					//移動しないようにする
					movePower = Vector3.zero;

					//回転をリセットする
					transform.rotation = Quaternion.identity;

					//カレーにする
					isKare = true;

					//カレーになった時の動きを初期化する
					gakiCommonScript.InitKareMove();

					//カレーのスプライトを読み込む
					GetComponent<SpriteRenderer>().sprite = charaCreateManagerScript.GetKareSprite(myId);
				}
			}
		}
	}


	/// <summary>
	/// いつもの動き
	/// </summary>
	void UpdateNormalMove()
	{
		// States cycle from CREATE to SET_MOVE_POINT, MOVE and ACTION_A, then back to
		// SET_MOVE_POINT. Here newPosition is still the position at the start of the frame, before
		// Update adds movePower.
		switch (moveState)
		{
			case CharaData.MOVE_STATE.CREATE:
				{
					// Scaling is switched off for the whole entrance, so the spawn size stays
					// fixed. In this class only the tap handler turns it back on.
					GetComponent<SetCharaScale>().enabled = false;

					//生成後少し時間がたったらふらふらしながら上に移動し出現
					if (moveCount > 0.2f && moveCount < 1.7f)
					{
						// From 0.2 s to 1.7 s after spawn, the upward speed is reset every frame
						// to a random 50 to 100. Gravity therefore cannot build up, and the
						// character wobbles upward tilted about 20 degrees toward its sideways
						// direction. Outside the two windows, gravity of 800 per second
						// accumulates and brings it down.
						if (movePower.x > 0.0f)
						{
							transform.rotation = Quaternion.Euler(0, 0, 20 + Mathf.Sin(30 * swingTime) * 20);
						}
						else
						{
							transform.rotation = Quaternion.Euler(0, 0, -20 + Mathf.Sin(30 * swingTime) * 20);
						}
						movePower.y = Random.Range(50.0f, 100.0f);
					}
					// The second window sways faster, using 35 instead of 30, and allows a weaker
					// lift of 10 to 100.
					if (moveCount > 2.2f && moveCount < 3.2f)
					{
						if (movePower.x > 0.0f)
						{
							transform.rotation = Quaternion.Euler(0, 0, 20 + Mathf.Sin(35 * swingTime) * 20);
						}
						else
						{
							transform.rotation = Quaternion.Euler(0, 0, -20 + Mathf.Sin(35 * swingTime) * 20);
						}
						movePower.y = Random.Range(10.0f, 100.0f);
					}

					//摩擦
					movePower.x *= 0.995f;

					//重力
					movePower.y -= 800 * Time.deltaTime;

					//地面にあたったら止まる
					if (floorPositionY > newPosition.y)
					{
						// The landing test compares against the saved spawn height. On contact the
						// character is uprighted, stopped and snapped to that height before
						// idling.
						transform.rotation = Quaternion.identity;       //回転を元に戻す
						movePower = Vector3.zero;
						newPosition.y = floorPositionY;

						//移動状態を移動中に変える
						moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
					}

					//タイマー更新
					moveCount += Time.deltaTime;
				}
				break;

			// Each frame has a 1% chance to start a walk, so at 60 frames per second the mean wait
			// is about 1.7 seconds.
			case CharaData.MOVE_STATE.SET_MOVE_POINT:
				{
					//一定確率で移動
					if (Random.Range(0.0f, 100.0f) < 1.0f)
					{
						// The target gets up to 20 of jitter on each axis around CharaData's move
						// point for this side. Walk speed is 20 to 30 per second, and the circling
						// direction is a coin flip.
						movePoint = charaDataScript.GetMovePoint(isLeft) + new Vector3(Random.Range(-20.0f, 20.0f), Random.Range(-20.0f, 20.0f), 0.0f);
						moveSpeed = Random.Range(20.0f, 30.0f);

						//動作状態を変える
						moveState = CharaData.MOVE_STATE.MOVE;

						//起き上がりの指定
						SetTextureDirec(movePoint.x - newPosition.x);

						//ふらふらの時の左回りか右回りかを決める
						isRotationDirec = false;
						if (Random.Range(0.0f, 100.0f) < 50.0f)
						{
							isRotationDirec = true;
						}
					}
				}
				break;

			case CharaData.MOVE_STATE.MOVE:
				{
					//ふらふらしつつ移動(つぶやきのアニメのような感じ)
					if (isRotationDirec == true)
					{
						// Heads toward the target plus a 60-unit offset that circles at 2 radians
						// per second. Normalizing keeps the step at moveSpeed whatever the
						// distance. Example: with the target 100 to the right at moveTime 0, the
						// vector (100, 60) normalizes to about (0.86, 0.51). The other branch
						// swaps sin and cos to circle the other way.
						Vector3 newDirec = new Vector3(movePoint.x - newPosition.x + Mathf.Sin(moveTime * 2) * 60,
														movePoint.y - newPosition.y + Mathf.Cos(moveTime * 2) * 60);
						newDirec.Normalize();
						newPosition += newDirec * moveSpeed * Time.deltaTime;
					}
					else
					{
						Vector3 newDirec = new Vector3(movePoint.x - newPosition.x + Mathf.Cos(moveTime * 2) * 60,
														movePoint.y - newPosition.y + Mathf.Sin(moveTime * 2) * 60);
						newDirec.Normalize();
						newPosition += newDirec * moveSpeed * Time.deltaTime;
					}

					//sin関数でふらふら用回転
					transform.rotation = Quaternion.Euler(0, 0, Mathf.Sin(2 * swingTime) * 20);

					//移動量タイマー
					moveTime += Time.deltaTime;

					//ほぼ移動完了のタイミングだったら
					if (Vector3.Distance(newPosition, movePoint) < 10.0f)
					{
						// Arriving within 10 units starts two small hops in place, using the
						// current height as their floor. startPower.y keeps the first hop's speed
						// as a positive flag meaning the second hop is still pending.
						moveState = CharaData.MOVE_STATE.ACTION_A;

						//回転を元に戻しタイマーを回して上に上がっていくように
						transform.rotation = Quaternion.identity;
						moveTime = 0.0f;

						//移動力
						movePower.y = Random.Range(80.0f, 110.0f);
						startPower.y = movePower.y;
						floorPositionY = transform.position.y;
					}
				}
				break;

			case CharaData.MOVE_STATE.ACTION_A:
				{
					//sin関数でふらふら用回転
					transform.rotation = Quaternion.Euler(0, 0, Mathf.Sin(2 * swingTime) * 20);

					//重力
					movePower.y -= 300 * Time.deltaTime;

					//地面にあたったらもう一度上に上がる
					if (floorPositionY > newPosition.y)
					{
						// On the first landing the character is snapped to the floor and hops
						// again, and startPower.y is marked negative. The second landing ends the
						// action without a snap. With gravity of 300 per second, a hop of 100
						// stays aloft about 0.67 s.
						if (startPower.y > 0.0f)
						{
							newPosition.y = floorPositionY;

							//移動力
							movePower.y = Random.Range(80.0f, 110.0f);
							startPower.y = -1.0f;
						}
						else
						{
							moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
							movePower.y = 0.0f;

							//回転をリセットする
							transform.rotation = Quaternion.identity;
						}
					}
				}
				break;
		}
	}


	//マウスでこのガキの上にいるとき
	void OnMouseOver()
	{
		// Taps are ignored on the title screen. The button is read as held rather than just
		// pressed, so this runs every frame while hovering; the GO_OUT check below limits the tap
		// work to one frame.
		if (gameManagerScript.GetGameState() == GameManager.GAME_STATE.TITLE)
		{
			return;
		}

		//マウスの左ボタンを押したとき
		if (Input.GetMouseButton(0) == true)
		{
			//叩かれた時の死ぬ動き
			if (moveState != CharaData.MOVE_STATE.GO_OUT)
			{
				//音(ガキの声)を再生
				if (!isKare)
				{
					// Normal and kare characters play different tap sounds.
					GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_TAP);
				}
				else
				{
					GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_BAD);
				}

				//もし図鑑に未登録なら
				ZukanManager zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
				// Only the first tap on an id registers it in ZukanManager and raises a notice and
				// a NEW mark; later taps skip this.
				if (zukanManagerScript.IsGet(myId) == false)
				{
					//図鑑に登録
					zukanManagerScript.SetIsGet(myId);

					ZukanDetailManager zukanDetailManagerScript = GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>();

					//新規お知らせを作成
					zukanDetailManagerScript.CreateNoticeObj(false);

					//NEWマークを作成
					zukanDetailManagerScript.SetIsCreateNewMark(myId);
				}

				//叩き数を加算
				charaCreateManagerScript.AddTapNum(myId);


				//得点表示
				GameObject.Find("GoodsCreateManager").GetComponent<GoodsCreateManager>().CreateJudge(transform.position);

				//外に向かって移動するようにしておく
				moveState = CharaData.MOVE_STATE.GO_OUT;

				//外に向かう向きを決める
				moveDirec = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0.0f);
				// Each component is capped at 0.4, so x and y lie in -1 to 0.4 and the flight
				// leans left and down. The vector is not normalized, so the actual speed is
				// moveSpeed times its length.
				moveDirec.x = Mathf.Min(moveDirec.x, 0.4f);
				moveDirec.y = Mathf.Min(moveDirec.y, 0.4f);

				//外に向かうスピード
				moveSpeed = Random.Range(2500.0f, 2700.0f);

				//カレーにしているなら金を生成
				if (isKare == true)
				{
					// A kare character drops one coin marked by SetKareCoin. A normal character
					// drops the count CharaCreateManager gives for its id, and none if that count
					// is zero or less.
					GameObject kareCoin = Instantiate(coinObj, transform.position, Quaternion.identity);
					kareCoin.GetComponent<Coin>().SetKareCoin();
				}
				else
				{
					//生成する金の数を取得
					int createCoinNum = charaCreateManagerScript.GetCreateCoinNum(myId);

					//生成する金の数分生成する
					for (int i = 0; i < createCoinNum; i++)
					{
						Instantiate(coinObj, transform.position, Quaternion.identity);
					}
				}

				//重力を0にして上に消えていくように
				movePower = Vector3.zero;

				//回転をリセットする
				transform.rotation = Quaternion.identity;

				//全てのガキの叩きカウントを加算
				gakiCommonScript.TapCommon(isLeft);

				//起き上がりの指定
				SetTextureDirec(moveDirec.x);

				// Turns scaling back on, since the entrance had disabled it.
				GetComponent<SetCharaScale>().enabled = true;
			}
		}
	}


	/// <summary>
	/// 向いている方向を右か左に変える
	/// </summary>
	/// <param name="DirecX"></param>
	void SetTextureDirec(float DirecX)
	{
		//左に向かうなら
		if (DirecX < 0)
		{
			// A negative direction passes +1 and anything else, zero included, passes -1.
			// SetCharaScale multiplies its x scale by this value.
			GetComponent<SetCharaScale>().SetTextureDirec(1.0f);
		}
		else
		{
			GetComponent<SetCharaScale>().SetTextureDirec(-1.0f);
		}
	}


	/// <summary>
	/// このガキのデータをセーブする関数
	/// </summary>
	/// <param name="saveIndex"></param>
	public void Save(int saveIndex)
	{
		//画面左かどうか
		if (isLeft == true)
		{
			// Stores only the side, the kare flag as 0 or 1, and the id, under keys suffixed by
			// saveIndex. Position and state are not stored, and SetInit re-places a restored
			// character randomly.
			PlayerPrefs.SetInt("isLeft" + saveIndex.ToString(), 1);
		}
		else
		{
			PlayerPrefs.SetInt("isLeft" + saveIndex.ToString(), 0);
		}

		//カレーにされているかどうか
		if (isKare == true)
		{
			PlayerPrefs.SetInt("isKare" + saveIndex.ToString(), 1);
		}
		else
		{
			PlayerPrefs.SetInt("isKare" + saveIndex.ToString(), 0);
		}

		//ガキのID
		PlayerPrefs.SetInt("myId" + saveIndex.ToString(), myId);
	}


	/// <summary>
	/// カレーにされた時によばれる関数
	/// </summary>
	public void OnIsKare()
	{
		//ガキ共通スクリプトが取れていないなら取っておく
		if (gakiCommonScript == null)
		{
			// Fetched here because this can run before SetInit. CharaCreateManager is found by
			// name because the cached field is filled only in Start. The kare sprite depends on
			// myId, so SetInit should run first.
			gakiCommonScript = GetComponent<GakiCommon>();
		}

		//カレーになった状態にする
		isKare = true;

		//最初のカレーの動きを決めておく
		gakiCommonScript.InitKareMove();

		//カレーのスプライトに変更
		GetComponent<SpriteRenderer>().sprite = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>().GetKareSprite(myId);
	}
}
