/*
 * Runs one tappable character: where it spawns, how it wanders, how it reacts to a tap, and how
 * its state is saved. SetScreenPoint and SetIsLoad must be called before SetInit, which reads the
 * side and load flags to place the sprite. Each Update copies the position into newPosition, runs
 * the wander state machine in UpdateNormalMove, then adds movePower and writes the result back. A
 * left-button press over the collider switches to GO_OUT, which awards coins, then hops with
 * decaying bounces and drifts off until the character leaves the dead-point bounds and is
 * destroyed. Once ExecManager's end timer passes kareChangeTime, a character that was not tapped
 * switches to the kare sprite and hands movement to GakiCommon.
 */
using UnityEngine;

public class Kumityo : MonoBehaviour {

	/// <summary>
	/// Direction scaled by moveSpeed each frame: normalized toward movePoint in MOVE, a small fixed
	/// hop vector in ACTION_A, and after a tap a random vector with each component in -1..0.4.
	/// </summary>
	private Vector3 moveDirec = Vector3.zero ;
	/// <summary>
	/// Velocity in units per second, added to newPosition after the state logic every frame;
	/// gravity reduces its y only in GO_OUT.
	/// </summary>
	private Vector3 movePower = Vector3.zero ;
	/// <summary>
	/// Launch velocity remembered at tap time; its y shrinks by 0.8 on each floor hit, and zero
	/// means bouncing has ended.
	/// </summary>
	private Vector3 startPower = Vector3.zero ;

	private Vector3 movePoint = Vector3.zero ;

	public GameObject coinObj ;

	private CharaData.MOVE_STATE moveState ;

	private float moveSpeed ;

	/// <summary>
	/// Height of the character at tap time; GO_OUT bounces are clamped back to this y.
	/// </summary>
	private float floorPositionY ;

	/// <summary>
	/// Seconds accumulated while active; drives every sine wobble of the rotation.
	/// </summary>
	private float swingTime ;

	private CharaData charaDataScript ;
	private int myId ;

	private bool isLeft ;

	private GakiCommon gakiCommonScript ;

	private bool isKare ;

	private ExecManager execManagerScript ;
	private CharaCreateManager charaCreateManagerScript ;
	private bool randomMove ;
	private float moveTime ;

	/// <summary>
	/// Working copy of the position for this frame; UpdateNormalMove adds its step here and Update
	/// writes it back to the transform.
	/// </summary>
	private Vector3 newPosition = Vector3.zero ;
		
	/// <summary>
	/// When set, SetInit scatters the character inside the play area and starts it in
	/// SET_MOVE_POINT, and Start skips the spawn target.
	/// </summary>
	private bool isLoad = false ;

	private GameManager gameManagerScript ;

	public void SetIsLoad()
	{
		isLoad = true ;
	}

	// Use this for initialization
	void Start () {
		gameManagerScript = GameObject.Find ("GameManager").GetComponent<GameManager> () ;
		charaDataScript = GameObject.Find ("CharaData").GetComponent<CharaData> () ;
		execManagerScript = GameObject.Find ("ExecManager").GetComponent<ExecManager> () ;
		charaCreateManagerScript = GameObject.Find ("CharaCreateManager").GetComponent<CharaCreateManager> () ;

		if( !isLoad ) 
		{
			//目的地設定
			movePoint = charaDataScript.GetCreatePoint( isLeft ) + new Vector3( Random.Range(-20.0f, 20.0f), Random.Range(-20.0f, 20.0f), 0 ) ;
			// Faces the sprite toward the target's horizontal side.
			SetTextureDirec (movePoint.x - transform.position.x) ;
		}

	}

	public void SetScreenPoint( bool setState )
	{
		isLeft = setState ;
	}

	/// <summary>
	/// Reads isLeft and isLoad, so both setters must be called before this for the placement to use
	/// them.
	/// </summary>
	public void SetInit( int setId )
	{
		gakiCommonScript = gameObject.GetComponent<GakiCommon> () ;

		myId = setId ;

		gameObject.GetComponent<SpriteRenderer> ().sprite = GameObject.Find ("ZukanManager").GetComponent<ZukanManager> ().GetSprite (setId) ;

		Vector3 tmpPoint = Vector3.zero ;

		//目的地設定
		if( !isLoad ) {
			// Right side, new spawn: x 300..310 or, half the time, 780..850, with y 60..80.
			if (isLeft == false) {
				tmpPoint = new Vector3 (Random.Range (300.0f, 310.0f), Random.Range (60.0f, 80.0f), 0.0f); 
				if (Random.Range (0, 100) < 50) {
					tmpPoint.x = Random.Range (780.0f, 850.0f);
				}
			} else {
				tmpPoint = new Vector3 (Random.Range (150.0f, 250.0f), Random.Range (80.0f, 100.0f), 0.0f); 
				if (Random.Range (0, 100) < 50) {
					// Left side, new spawn: negating x mirrors the 150..250 range to -250..-150.
					tmpPoint.x *= -1 ;
				}

			}
		} else {
			if (isLeft == false) {
				tmpPoint = new Vector3 (Random.Range (365.0f, 675.0f), Random.Range (-30.0f, 60.0f), 0.0f); 
			} else {
				tmpPoint = new Vector3 (Random.Range (-85.0f, 85.0f), Random.Range (-123.0f, 59.0f), 0.0f); 
			}
			// A restored character skips CREATE and goes straight to choosing a target.
			moveState = CharaData.MOVE_STATE.SET_MOVE_POINT ;
		}


		transform.position = tmpPoint ;
	}

	// Update is called once per frame
	void Update () {
		newPosition = transform.position ;

		//接触してない時
		if( isKare == false && moveState != CharaData.MOVE_STATE.GO_OUT ) {
			UpdateNormalMove () ;

			newPosition += movePower * Time.deltaTime ;
			transform.position = newPosition ;
			swingTime += Time.deltaTime ;

		} else if (moveState != CharaData.MOVE_STATE.GO_OUT) {
			gakiCommonScript.SetKareMoveUpdate ();
		}

		if (moveState == CharaData.MOVE_STATE.GO_OUT) {
			transform.rotation = Quaternion.Euler (0, 0, Mathf.Sin (10 * swingTime) * 15);

			// Bounce phase: gravity of 400 per second squared pulls the hop down. For example, a
			// launch of 350 gives rebounds of 280 and 224; the next landing gives 179.2, below
			// 180, so motion stops on the third floor contact.
			if (startPower.y > 0) {
				//移動力を更新
				movePower.y -= 400.0f * Time.deltaTime ;

				if (newPosition.y < floorPositionY) {
					startPower.y *= 0.8f;
					movePower = startPower ;

					newPosition.y = floorPositionY ;

					if (startPower.y < 180) {
						movePower = Vector3.zero ;
						startPower = Vector3.zero ;
						transform.rotation = Quaternion.identity;
					}
				}
			}else {
				// After bouncing ends, the character turns about y, restores scaling and drifts
				// along moveDirec.
				transform.rotation = Quaternion.Euler (0, Mathf.Sin (10 * swingTime) * 30, 0);
				gameObject.GetComponent<SetCharaScale> ().enabled = true;

				newPosition += moveDirec * moveSpeed * Time.deltaTime ;
				// Speed grows 1% per frame, so the drift accelerates until the character crosses a
				// dead-point bound.
				moveSpeed *= 1.01f ;
			}

			newPosition += movePower * Time.deltaTime ;
			transform.position = newPosition ;

			swingTime += Time.deltaTime;

			//画面外消滅
			if (newPosition.y > CharaData.deadPointMax.y || newPosition.y < CharaData.deadPointMin.y || newPosition.x < CharaData.deadPointMin.x || newPosition.x > CharaData.deadPointMax.x) {
				Destroy (gameObject);
			}
		} else {
			//コカしてないくみちょー登場
			if (isKare == false) {
				// Switches to kare once, on the first frame the elapsed time reaches the
				// threshold, and drops any leftover velocity.
				if (execManagerScript.GetElapseSecFromEnd () >= CharaCreateManager.kareChangeTime) {
					movePower = Vector3.zero ;
					transform.rotation = Quaternion.identity ;

					isKare = true ;
					gakiCommonScript.InitKareMove () ;

					gameObject.GetComponent<SpriteRenderer> ().sprite = charaCreateManagerScript.GetKareSprite (myId); 
				}
			}
		}


	}

	/// <summary>
	/// Advances the wander state machine CREATE, SET_MOVE_POINT, MOVE, ACTION_A. It only changes
	/// newPosition and the rotation; Update commits the position.
	/// </summary>
	private void UpdateNormalMove()
	{
		//通常状態--------------------------
		//生成状態
		if (moveState == CharaData.MOVE_STATE.CREATE) {

			//移動状態に変化
			moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
		} else if (moveState == CharaData.MOVE_STATE.SET_MOVE_POINT) {

			// Chance of 2% per frame, so a new target comes after about 50 frames on average.
			if( Random.Range(0.0f, 100.0f) < 2.0f ){
				//目的地設定
				movePoint = charaDataScript.GetMovePoint( isLeft ) + new Vector3( Random.Range(-20.0f, 20.0f), Random.Range(-20.0f, 20.0f), 0 ) ;

				//移動速度をランダムに設定
				moveSpeed = Random.Range (50.0f, 80.0f);

				//移動状態に変化
				moveState = CharaData.MOVE_STATE.MOVE;

				SetTextureDirec (movePoint.x - newPosition.x) ;
			}	
		} else if (moveState == CharaData.MOVE_STATE.MOVE) {
			//移動方向を計算(目的地ポイントの方向 - 現在のポイント)
			moveDirec = movePoint - newPosition ;
			// At 60 frames per second a step at up to 80 units per second is about 1.3 units, well
			// inside the 5-unit arrival radius, so arrival is not stepped over.
			moveDirec.Normalize () ;

			newPosition += moveDirec * moveSpeed * Time.deltaTime ;


			//回転
			transform.rotation = Quaternion.Euler (0, Mathf.Sin (5 * swingTime) * 35, 0);

			//目的地到達
			if (Vector3.Distance (newPosition, movePoint) < 5.0f) {
				//移動状態に変化
				moveState = CharaData.MOVE_STATE.ACTION_A;

				transform.rotation = Quaternion.identity;

				// Coin flip that chooses whether the hop sequence goes right-then-left or is
				// mirrored.
				randomMove = false;
				if (Random.Range (0.0f, 100.0f) < 50.0f) {
					randomMove = true ;
				}

				moveSpeed = Random.Range (50.0f, 80.0f);

				moveTime = 0 ;
			}
		} else if (moveState == CharaData.MOVE_STATE.ACTION_A) {

			transform.rotation = Quaternion.Euler (0, Mathf.Sin (20 * swingTime) * 20, 0);

			// Fraction of the 2-second action; for example moveTime 0.4 gives rate 0.2, which is
			// in the rising phase.
			float rate = moveTime / 2.0f ;

			// After the action the character stands still, then leaves with a 2% chance per frame.
			if (moveTime > 2.0f) {
				transform.rotation = Quaternion.identity ;

				moveSpeed = 0;
				moveDirec = Vector3.zero ;

				if (Random.Range (0.0f, 100.0f) < 2.0f) {
					moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
				}
			} else {
				if (randomMove == false ) {
					// Rises while rate is below 0.3 or above 0.9 and sinks between 0.5 and 0.8
					// (except exactly 0.7); the rest is a pause.
					if ( rate < 0.3f || rate > 0.9f )
					{
						moveDirec = new Vector3( 0.07f, 0.2f ) ;

						SetTextureDirec (moveDirec.x) ;
					}  
					else if( (rate > 0.5f && rate < 0.7f) || (rate > 0.7f && rate < 0.8f) )
					{
						moveDirec = new Vector3( -0.07f, -0.2f ) ;

						SetTextureDirec (moveDirec.x) ;
					}                
					else
					{
						// The pause re-rolls randomMove and the speed on every pause frame, so the
						// sinking phase may use a different mirror and speed than the rise.
						moveDirec = Vector3.zero;
						transform.rotation = Quaternion.identity ;

						randomMove = false;
						if (Random.Range (0.0f, 100.0f) < 50.0f) {
							randomMove = true ;
						}


						moveSpeed = Random.Range (50.0f, 80.0f);
					}
				} else {
					// Mirror image of the sequence above, with the horizontal sign reversed.
					if ( rate < 0.3f || rate > 0.9f )
					{
						moveDirec = new Vector3( -0.07f, 0.2f ) ;
						SetTextureDirec (moveDirec.x) ;
					}  
					else if( (rate > 0.5f && rate < 0.7f) || (rate > 0.7f && rate < 0.8f) )
					{
						moveDirec = new Vector3( 0.07f, -0.2f ) ;
						SetTextureDirec (moveDirec.x) ;
					}                
					else
					{
						moveDirec = Vector3.zero;
						transform.rotation = Quaternion.identity ;

						randomMove = false;
						if (Random.Range (0.0f, 100.0f) < 50.0f) {
							randomMove = true ;
						}

						moveSpeed = Random.Range (50.0f, 80.0f);
					}
				}
			}

			moveTime += Time.deltaTime;

			newPosition += moveDirec * moveSpeed * Time.deltaTime ;
		}
	}

	/// <summary>
	/// Called every frame the cursor is over the collider, so the tap is accepted only while button
	/// 0 is held, and GO_OUT stops it from repeating.
	/// </summary>
	void OnMouseOver()
	{
		//ゲーム中
		if (gameManagerScript.GetGameState () == GameManager.GAME_STATE.TITLE) {
			return ;
		}

        //通常状態
		if (Input.GetMouseButton (0)) {
			//画面外には消えてない
			if( moveState != CharaData.MOVE_STATE.GO_OUT ) {
				//SE再生
                if (isKare == false)
                {
                    GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_TAP);
                }
                else
                {
                    GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_BAD);
                }
                
                //図鑑状況更新
                ZukanManager zukanManagerScript = GameObject.Find ("ZukanManager").GetComponent<ZukanManager> () ;
				// The first tap of this id registers it and raises the new-entry notice and mark.
				if (zukanManagerScript.IsGet (myId) == false) {
					zukanManagerScript.SetIsGet (myId) ;
					ZukanDetailManager zukanDetailManagerScript = GameObject.Find ("ZukanDetailManager").GetComponent<ZukanDetailManager> () ;
					zukanDetailManagerScript.CreateNoticeObj (false) ;
					zukanDetailManagerScript.SetIsCreateNewMark (myId) ;
				}

				charaCreateManagerScript.AddTapNum (myId) ;

				//グッズ生成判定
				GameObject.Find("GoodsCreateManager").GetComponent<GoodsCreateManager>().CreateJudge( transform.position ) ;

                //タップされた状態に変更
                moveState = CharaData.MOVE_STATE.GO_OUT ;
				// Each component is capped at 0.4 but not below, so the drift leans left and down.
				moveDirec = new Vector3( Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0 ) ;

				moveDirec.x = Mathf.Min (moveDirec.x, 0.4f) ;
				moveDirec.y = Mathf.Min (moveDirec.y, 0.4f) ;

				moveSpeed = Random.Range (50.0f, 80.0f) ;

				if (isKare == true) {
					// A kare character gives one kare coin; otherwise the coin count comes from
					// the manager for this id.
					GameObject coinObjClone = Instantiate (coinObj, transform.position, Quaternion.identity);
					coinObjClone.GetComponent<Coin> ().SetKareCoin () ;
				} else {
					for (int i = 0; i < charaCreateManagerScript.GetCreateCoinNum (myId); i++) {
						Instantiate (coinObj, transform.position, Quaternion.identity) ;
					}
				}

				movePower = new Vector3( 0, Random.Range(320.0f, 350.0f), 0.0f ) ;

				startPower = movePower ;
				// Uses the position from this frame's Update as the bounce floor.
				floorPositionY = newPosition.y ;

				transform.rotation = Quaternion.identity;

				gakiCommonScript.TapCommon(isLeft) ;

				SetTextureDirec(moveDirec.x) ;

				// Scaling stays off while bouncing; the GO_OUT drift branch turns it back on.
				gameObject.GetComponent<SetCharaScale> ().enabled = false ;
			}
		}
	}

	/// <summary>
	/// Negative x gives 1, zero or positive gives -1.
	/// </summary>
	private void SetTextureDirec( float DirecX ) 
	{
		if (DirecX < 0) {
			GetComponent<SetCharaScale> ().SetTextureDirec (1.0f);
		} else {
			GetComponent<SetCharaScale> ().SetTextureDirec ( -1.0f);
		}
	}

	/// <summary>
	/// Stores only the side, the kare flag and the id under keys suffixed with saveIndex; position
	/// and state are not saved.
	/// </summary>
	public void  Save( int saveIndex )
	{
		if (isLeft == true) {
			PlayerPrefs.SetInt ("isLeft" + saveIndex.ToString (), 1) ;
		} else {
			PlayerPrefs.SetInt ("isLeft" + saveIndex.ToString (), 0) ;
		}

		if (isKare == true) {
			PlayerPrefs.SetInt ("isKare" + saveIndex.ToString (), 1) ;
		} else {
			PlayerPrefs.SetInt ("isKare" + saveIndex.ToString (), 0) ;
		}

		PlayerPrefs.SetInt ("myId" + saveIndex.ToString (), myId) ;
	}

	/// <summary>
	/// Can run before SetInit has fetched GakiCommon, so it fetches the component itself when the
	/// field is still null.
	/// </summary>
	public void OnIsKare()
	{
		if (gakiCommonScript == null) {
			gakiCommonScript = gameObject.GetComponent<GakiCommon> () ;
		}
		isKare = true ;
		gakiCommonScript.InitKareMove () ;

		gameObject.GetComponent<SpriteRenderer> ().sprite = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>().GetKareSprite (myId); 
	}
}
