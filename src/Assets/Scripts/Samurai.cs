/*
 * Controls one character that drops in from above and bounces once, then idles and makes dash
 * moves. Each dash is a short backstep, then a fast run toward a random target that slows every
 * frame, then a small hop where it stops. Update applies movePower after UpdateNormalMove's state
 * machine, or hands motion to GakiCommon in the kare state. A tap sends it off in GO_OUT with a
 * throw that bends and speeds up until it leaves CharaData's dead bounds. SetIsLoad,
 * SetScreenPoint and SetInit must come before Start, because both Start and SetInit branch on
 * isLoad and isLeft.
 */
using UnityEngine;

public class Samurai : MonoBehaviour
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

	//落ちる力
	private float gravity;

	//生成時に落下中かどうか
	private bool createIsDown = true;

	//ふらふら用タイマー
	private float swingTime;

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

	//回転する回数
	private float rotationCount;

	//移動タイマー
	private float moveTime;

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
	/// Call before SetInit and Start; a restored character skips the drop and starts idle.
	/// </summary>
	public void SetIsLoad()
	{
		//生成されたのではなくロードされて生成されていることを通知
		isLoad = true;
	}


	/// <summary>
	/// gravity is picked for every character, restored or not, but it is only used in the GO_OUT
	/// flight, where it is added once per frame. A fresh spawn's floor is 110 on either side. Its
	/// first drift is 50 to 60 per second with a random sign.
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


		//ガキが生まれた時の重力を決めておく
		gravity = Random.Range(30f, 60f);

		//ロードされていなければ
		if (isLoad == false)
		{
			//ガキが生まれた時に向かう目標地点を決める
			movePoint = charaDataScript.GetCreatePoint(isLeft) + new Vector3(Random.Range(-20.0f, 20.0f), Random.Range(-20.0f, 20.0f), 0.0f);

			//出現時に動く機能で使用する地面の高さを保存
			if (isLeft == true)
            {
				floorPositionY = 110.0f;
            }
            else
            {
				floorPositionY = 110.0f;
			}

			//生まれた時のガキの移動する力を決めておく
			movePower.x = Random.Range(50.0f, 60.0f);

			//一定確率で左右反転
			if (Random.Range(0.0f, 100.0f) < 50.0f)
			{
				movePower.x *= -1.0f;
			}

			//起き上がりの指定
			SetTextureDirec(movePower.x);
		}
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
		// A fresh spawn starts high above the floor, at y 350 on the right side or 330 on the
		// left, with a random x for that side, and falls in. A restored character is placed in its
		// side's idle area and goes straight to SET_MOVE_POINT.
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
				setPosition = new Vector3(Random.Range(380.0f, 610.0f), 350.0f, 0.0f);
			}
			else
			{
				//画面左に生まれるなら右側から飛び出す
				setPosition = new Vector3(Random.Range(-120.0f, 90.0f), 330.0f, 0.0f);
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
	/// Works in two passes each frame: first normal or kare motion, then either the GO_OUT flight
	/// or the timed switch to kare.
	/// </summary>
	void Update()
	{
		newPosition = transform.position;

		//カレーにしていないならいつもの動き
		if (isKare == false && moveState != CharaData.MOVE_STATE.GO_OUT)
		{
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
			//左に向かう時
			if (movePower.x < 0.0f)
			{
				//回転
				transform.rotation = Quaternion.Euler(0, 0, rotationCount);
				// The tilt turns toward the flight side at 150 degrees per second and stops at 45
				// degrees. From the upright reset in the tap handler, that takes 0.3 s.
				rotationCount += 150.0f * Time.deltaTime;
				if (rotationCount > 45)
				{
					rotationCount = 45;
				}
			}
			else        //右に向かう時
			{
				//回転
				transform.rotation = Quaternion.Euler(0, 0, rotationCount);
				rotationCount -= 150.0f * Time.deltaTime;
				if (rotationCount < -45)
				{
					rotationCount = -45;
				}
			}

			//摩擦
			movePower.x *= 1.05f;

			//重力
			movePower.y += gravity;

			//移動量を元に動かす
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
				// The tap throws the character downward at 650 to 700, while gravity adds 30 to 60
				// upward per frame and the sideways speed grows 5% per frame. Example: with
				// gravity 45, a start of -675 stops falling after 15 frames. A sideways speed of
				// 450 reaches about 1945 after 30 frames, so the character soon crosses the dead
				// bounds.
				Destroy(gameObject);
			}
		}
		else
		{
			//カレーになっていないなら14時間経つとカレーになる
			if (isKare == false)
			{
				// After kareChangeTime elapsed seconds, motion stops, the sprite is uprighted and
				// swapped for the kare one, and GakiCommon takes over.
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
	private void UpdateNormalMove()
	{
		// States cycle through CREATE, SET_MOVE_POINT, ACTION_A (backstep), MOVE (dash) and
		// ACTION_B (hop), then back to SET_MOVE_POINT.
		switch (moveState)
		{
			//生成されたとき
			case CharaData.MOVE_STATE.CREATE:
				{
					//生成開始時にスケールの縮小倍率を指定する。
					if (GetComponent<SetCharaScale>().enabled == false)
					{
						// Runs only while scaling is disabled, and fixes the size to the one for
						// the floor height. For y 110, t = 1 - 290/315 ≈ 0.079, which gives a
						// scale of about 1.04 and sorting order 7.
						GetComponent<SetCharaScale>().SetScale(floorPositionY);
						GetComponent<SetCharaScale>().enabled = false;
					}


					//地面にあたるまで下向きに移動
					if (createIsDown == true)
					{

						// The fall speeds up by 30 per frame. After the bounce, when startPower.y
						// is negative, the sprite spins at 1500 degrees per second toward its
						// drift. Past one full turn, about 0.24 s, it is set upright every frame.
						movePower.y -= 30.0f;

						if (startPower.y < 0.0f)
						{
							//回転
							transform.rotation = Quaternion.Euler(0, 0, rotationCount);

							//左に向かうなら
							if (movePower.x < 0.0f)
							{
								rotationCount += 1500.0f * Time.deltaTime;
							}
							else
							{
								rotationCount -= 1500.0f * Time.deltaTime;
							}

							//一回転終わったら
							if (rotationCount > 360.0f || rotationCount < -360.0f)
							{
								transform.rotation = Quaternion.identity;
							}
						}

						//地面にぶつかったら跳ねる
						if (newPosition.y < floorPositionY)
						{
							//跳ねるのは一回だけ
							if (startPower.y < 0.0f)
							{
								// The second floor contact ends the fall without snapping. The
								// first contact snaps to the floor and bounces 300 to 350 upward
								// with a new drift of 100 to 150 and random sign.
								createIsDown = false;
								movePower.y = 0.0f;
							}
							else
							{
								//移動力
								movePower.y = Random.Range(300.0f, 350.0f);

								//移動力
								movePower.x = Random.Range(100.0f, 150.0f);
								if (Random.Range(0.0f, 100.0f) < 50.0f)
								{
									movePower.x *= -1.0f;
								}

								newPosition.y = floorPositionY;
								startPower.y = -1.0f;
							}
						}
					}
					else
					{
						//指定座標で落下おわり
						movePower.x *= 0.95f;

						// The drift then decays 5% per frame until it is below 0.5. From 125 that
						// takes about 108 frames, after which the character idles.
						if (Mathf.Abs(movePower.x) < 0.5f)
						{
							movePower.x = 0.0f;
							moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
						}
					}
				}
				break;


			// Each frame has a 2% chance to start a dash toward this side's move point, with 20 of
			// jitter on each axis. moveSpeed 100 is the backstep speed used by ACTION_A.
			case CharaData.MOVE_STATE.SET_MOVE_POINT:
				{
					//一定確率で移動
					if (Random.Range(0.0f, 100.0f) < 2.0f)
					{
						//ふらふらしながら移動
						movePoint = charaDataScript.GetMovePoint(isLeft) + new Vector3(Random.Range(-20.0f, 20.0f), Random.Range(-20.0f, 20.0f), 0.0f);

						//移動スピード
						moveSpeed = 100.0f;

						//動作状態を変える
						moveState = CharaData.MOVE_STATE.ACTION_A;

						//起き上がりの指定
						SetTextureDirec(movePoint.x - newPosition.x);

						//移動量タイマーを0にする
						moveTime = 0.0f;
					}
				}
				break;


			//指定座標まで移動する
			case CharaData.MOVE_STATE.MOVE:
				{
					//移動先への向きを求める
					moveDirec = movePoint - newPosition;
					// The direction is recomputed each frame, so an overshoot turns the character
					// back. Speed falls 5% per frame, and the dash ends in a hop once under 20
					// (from 425 after about 60 frames), not on reaching the target.
					moveDirec.Normalize();

					//徐々に移動スピードを落とす
					moveSpeed *= 0.95f;
					newPosition += moveDirec * moveSpeed * Time.deltaTime;

					//移動量タイマー
					moveTime += Time.deltaTime;

					//移動スピードがかなり低下したらその場でジャンプする
					if (moveSpeed < 20.0f)
					{
						// The hop drifts 50 to 100 against the dash direction, and its floor is
						// the current height.
						movePower.y = Random.Range(100.0f, 150.0f);
						movePower.x = Random.Range(50.0f, 100.0f);
						if (moveDirec.x > 0.0f)
						{
							movePower.x *= -1.0f;
						}
						floorPositionY = transform.position.y;

						//動作状態を変える
						moveState = CharaData.MOVE_STATE.ACTION_B;
					}
				}
				break;


			case CharaData.MOVE_STATE.ACTION_A:
				{
					//移動
					moveTime += Time.deltaTime;
					// For the first 0.2 s the character steps away from the target at 100 per
					// second with up to 10 degrees of random tilt. It then switches to MOVE with a
					// dash speed of 400 to 450.
					if (moveTime < 0.2f)
					{
						moveDirec = newPosition - movePoint;
						moveDirec.Normalize();
						newPosition += moveDirec * moveSpeed * Time.deltaTime;
						transform.rotation = Quaternion.Euler(0, 0, 0 + Random.Range(-10.0f, 10.0f));
					}
					else
					{
						//回転をリセットする
						transform.rotation = Quaternion.identity;

						//移動スピード
						moveSpeed = Random.Range(400.0f, 450.0f);

						//移動量タイマーを0にする
						moveTime = 0.0f;

						//動作状態を変える
						moveState = CharaData.MOVE_STATE.MOVE;
					}
				}
				break;


			case CharaData.MOVE_STATE.ACTION_B:
				{
					//落下について
					GetComponent<SetCharaScale>().enabled = false;
					// Gravity is 20 per frame, and scaling stays off during the hop so the size is
					// fixed. Landing snaps to the floor, stops the character and turns scaling
					// back on.
					movePower.y -= 20.0f;
					if (newPosition.y < floorPositionY)
					{
						newPosition.y = floorPositionY;
						movePower = Vector3.zero;

						//動作状態を変える
						moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
						GetComponent<SetCharaScale>().enabled = true; ;
					}
				}
				break;
		}
	}


	//マウスでこのガキの上にいるとき
	void OnMouseOver()
	{
		// Taps are ignored on the title screen. The button is read as held, so the GO_OUT check is
		// what keeps the tap work to a single frame.
		if (gameManagerScript.GetGameState() == GameManager.GAME_STATE.TITLE)
		{
			return;
		}

		//マウスの左ボタンを押したとき
		if (Input.GetMouseButton(0) == true)
		{
			//叩かれたら死ぬ
			if (moveState != CharaData.MOVE_STATE.GO_OUT)
			{
				//音(ガキの声)を再生
				if (!isKare)
				{
					GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_TAP);
				}
				else
				{
					GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_BAD);
				}

				//もし図鑑に未登録なら
				ZukanManager zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
				// Only the first tap on an id registers it and raises the notice and NEW mark.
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

				//カレーにしているなら金を生成
				if (isKare == true)
				{
					// A kare character drops one kare coin. Otherwise the character drops
					// CharaCreateManager's count for its id, none if that count is zero or less.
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

				//移動力
				movePower.x = Random.Range(400.0f, 500.0f);

				// The throw is 400 to 500 sideways in a random direction and 650 to 700 downward;
				// the GO_OUT branch in Update then bends the path.
				if (Random.Range(0.0f, 100.0f) < 50.0f)
				{
					movePower.x *= -1.0f;
				}

				//移動力
				movePower.y = Random.Range(-700f, -650f);

				//回転をリセットする
				transform.rotation = Quaternion.identity;

				//全てのガキの叩きカウントを加算
				gakiCommonScript.TapCommon(isLeft);

				//起き上がりの指定
				SetTextureDirec(movePower.x);

				//swingを停止する
				GetComponent<SetCharaScale>().enabled = true;
				// Enables scaling for one forced Update so size and facing match the tap position,
				// then disables it so they stay fixed during the flight.
				GetComponent<SetCharaScale>().Update();
				GetComponent<SetCharaScale>().enabled = false;

				//回転する回数を0にする
				rotationCount = 0.0f;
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
			// Stores the side, the kare flag as 0 or 1, and the id, under keys suffixed by
			// saveIndex; position and state are not saved.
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
			// Fetched here because this may run before SetInit. CharaCreateManager is found by
			// name because the cached field is filled only in Start. The sprite depends on myId
			// from SetInit.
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
