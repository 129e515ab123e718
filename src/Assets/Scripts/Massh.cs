/*
 * Runs one tappable character that lowers down from above the screen, drops and bounces, then
 * wanders. SetScreenPoint and SetIsLoad must be called before SetInit, which reads the side and
 * load flags to place it. Each Update copies the position into newPosition, runs the state machine
 * in UpdateNormalMove, adds movePower and writes the result back. Spawn goes through CREATE
 * (descend and rise while upside down, then right itself) and CREATE_ACTION (swing, fall, bounce,
 * flip) before the wander loop SET_MOVE_POINT, MOVE, ACTION_A, ACTION_B. A tap launches it in a
 * spinning arc with heavy gravity until it crosses a dead-point bound, and a timer can switch
 * untapped characters to kare.
 */
using UnityEngine;

public class Massh : MonoBehaviour {

	/// <summary>
	/// True while descending in CREATE. In CREATE_ACTION it is false until the first landing, then
	/// true through the bounces.
	/// </summary>
	private bool createIsDown = true ;
	private Vector3 moveDirec = Vector3.zero ;
	private Vector3 movePower = Vector3.zero ;
	private Vector3 startPower = Vector3.zero ;

	private Vector3 movePoint = Vector3.zero ;

    public GameObject coinObj ;

    private CharaData.MOVE_STATE moveState ;

    private float moveSpeed ;

    private float floorPositionY ;

    private float swingTime ;

    private CharaData charaDataScript ;
    private int myId ;

    private bool isLeft ;

    /// <summary>
    /// Accumulated z angle in degrees, used for the swing, the flip and the tap spin.
    /// </summary>
    private float rotationCount ;

	private float moveTime ;

	/// <summary>
	/// Chooses the sign of the vertical drift in ACTION_A.
	/// </summary>
	private bool randomMove ;

	private GakiCommon gakiCommonScript ;

	/// <summary>
	/// True while wriggling in place, between the first tilt reaching -290 degrees and the final
	/// jump.
	/// </summary>
	private bool isStruggle ;

	private bool isKare ;

	private ExecManager execManagerScript ;
	private CharaCreateManager charaCreateManagerScript ;

	private Vector3 newPosition = Vector3.zero ;

	private bool isLoad = false ;

	private GameManager gameManagerScript ;

	public void SetIsLoad()
	{
		isLoad = true ;
	}

	// Use this for initialization
	void Start () {
		gameManagerScript = GameObject.Find ("GameManager").GetComponent<GameManager> () ;
		gakiCommonScript = gameObject.GetComponent<GakiCommon> () ;
		charaDataScript = GameObject.Find("CharaData").GetComponent<CharaData>() ;
		execManagerScript = GameObject.Find ("ExecManager").GetComponent<ExecManager> () ;
		charaCreateManagerScript = GameObject.Find ("CharaCreateManager").GetComponent<CharaCreateManager> () ;

		if( !isLoad ) 
		{
			//目的地設定
			movePoint = charaDataScript.GetCreatePoint (isLeft) + new Vector3 (Random.Range (-20.0f, 20.0f), Random.Range (-20.0f, 20.0f), 0);

			if (isLeft == false) {
				// Landing height for the drop at the end of the hang.
				floorPositionY = 110.0f ;
			} else {
				floorPositionY = 110.0f ;
			}

			// A random value gives a random initial facing.
			SetTextureDirec (Random.Range (-1.0f, 1.0f)) ;
		} 
	
	}

	public void SetScreenPoint( bool setState )
	{
		isLeft = setState ;
	}

    public void SetInit(int setId )
    {
        myId = setId ;

		gameObject.GetComponent<SpriteRenderer> ().sprite = GameObject.Find ("ZukanManager").GetComponent<ZukanManager> ().GetSprite (setId) ;

		Vector3 tmpPoint = Vector3.zero ;

		//生成位置設定
		if( !isLoad ) {
			if (isLeft == false) {
				tmpPoint = new Vector3 (Random.Range (380.0f, 610.0f), 350.0f, 0.0f); 
			} else {
				tmpPoint = new Vector3 (Random.Range (-120.0f, 90.0f), 330.0f, 0.0f); 
			}

			// New spawns start above the play area rotated upside down: y 350 on the right, 330 on
			// the left.
			transform.rotation = Quaternion.Euler (0, 0, 180) ;
		} else {
			if (isLeft == false) {
				tmpPoint = new Vector3 (Random.Range (365.0f, 675.0f), Random.Range (-30.0f, 60.0f), 0.0f); 
			} else {
				tmpPoint = new Vector3 (Random.Range (-85.0f, 85.0f), Random.Range (-123.0f, 59.0f), 0.0f); 
			}
			// A restored character skips the drop sequence.
			moveState = CharaData.MOVE_STATE.SET_MOVE_POINT ;
		}

        transform.position = tmpPoint ;
    }

    // Update is called once per frame
    void Update () {
		newPosition = transform.position ;

		//接触してない時
		if (isKare == false && moveState != CharaData.MOVE_STATE.GO_OUT) {
			UpdateNormalMove ();

			newPosition += movePower * Time.deltaTime;
			transform.position = newPosition;
			swingTime += Time.deltaTime;
		} else if (moveState != CharaData.MOVE_STATE.GO_OUT) {
			gakiCommonScript.SetKareMoveUpdate ();
		}	
    
		//退場状態
        if( moveState == CharaData.MOVE_STATE.GO_OUT ) {
			// The spin direction follows the horizontal launch direction, with a sine wobble on
			// top.
			if (movePower.x < 0) {
				transform.rotation = Quaternion.Euler (0, 0, rotationCount + Mathf.Sin (30 * swingTime) * 20);
				rotationCount += 200 * Time.deltaTime;
			} else {
				transform.rotation = Quaternion.Euler (0, 0, rotationCount + Mathf.Sin (30 * swingTime) * 20);
				rotationCount -= 200 * Time.deltaTime;
			}

			//移動力を更新
			movePower.y -= 2400.0f * Time.deltaTime ;

			newPosition += movePower * Time.deltaTime ;
			transform.position = newPosition ;

			swingTime += Time.deltaTime;

			//画面外消滅
			if (newPosition.y > CharaData.deadPointMax.y || newPosition.y < CharaData.deadPointMin.y || newPosition.x < CharaData.deadPointMin.x || newPosition.x > CharaData.deadPointMax.x) {
				// Removed once outside any of the four dead-point bounds.
				Destroy (gameObject);
			}
		} else {
			//コカしてないくみちょー登場
			if (isKare == false) {
				// Runs in every state except GO_OUT, so a character still in its drop sequence can
				// also become kare.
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
	/// Advances the spawn sequence and the wander states. It only changes newPosition, movePower
	/// and the rotation; Update applies movePower and commits.
	/// </summary>
	private void UpdateNormalMove()
	{
		//通常状態--------------------------
		//生成状態
		if (moveState == CharaData.MOVE_STATE.CREATE ) {

			// Applies scale for the landing height once while scaling is disabled, then keeps it
			// disabled.
			if (gameObject.GetComponent<SetCharaScale> ().enabled == false) {
				gameObject.GetComponent<SetCharaScale> ().SetScale (floorPositionY);
				gameObject.GetComponent<SetCharaScale> ().enabled = false;
			}

			// Descends at 30 per second, for example from 350 to 265 in about 2.8 s.
			if (createIsDown == true) {
				transform.rotation = Quaternion.Euler (0, 0, 180 + Mathf.Sin (10 * swingTime) * 0.8f);
				newPosition.y -= 30.0f * Time.deltaTime;

				if (newPosition.y < 265.0f) {
					createIsDown = false ;
				}
			} else {
				// Above 300 it stops rising and eases back upright by 5% per frame.
				if (newPosition.y > 300.0f) {
					transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.identity, 0.05f);

					// Within 5 degrees of upright it snaps upright and starts the hang timer.
					if (transform.rotation.eulerAngles.z > 355.0f || transform.rotation.eulerAngles.z < 5.0f) {
						moveState = CharaData.MOVE_STATE.CREATE_ACTION;

						swingTime = 0 ;

						transform.rotation = Quaternion.identity ;
					}
				} else {

					transform.rotation = Quaternion.Euler (0, 0, 180 + Mathf.Sin (12 * swingTime) * 4);
					// Rises at 65 per second, for example about 0.54 s from 265 to 300.
					newPosition.y += 65.0f * Time.deltaTime ;
				}
			}

		} 
		else if (moveState == CharaData.MOVE_STATE.CREATE_ACTION) {
			//ぶら下がり
			if (swingTime > 2.1f) {
				// First fall from the hang, with no upward velocity, while tilting toward -290
				// degrees.
				if (createIsDown == false) {
					//移動力を更新
					movePower.y -= 800.0f * Time.deltaTime;

					//もがいて無いなら
					if (isStruggle == false) {
						transform.rotation = Quaternion.Euler (0, 0, rotationCount);
						rotationCount -= 570.0f * Time.deltaTime;

						if (rotationCount < -290.0f) {
							rotationCount = -290.0f;
							isStruggle = true;
						}
					} else {
						transform.rotation = Quaternion.Euler (0, 0, rotationCount + Mathf.Sin (30 * swingTime) * 20);
					}

					// The first touch of floor height gives a jump of 300..350 with a random
					// sideways drift of up to 50.
					if (newPosition.y < floorPositionY) {
						newPosition.y = floorPositionY;

						movePower = new Vector3 (Random.Range (-50.0f, 50.0f), Random.Range (300.0f, 350.0f), 0.0f);

						startPower = movePower ;

						// Reuses the flag to mark that the bounce phase has started.
						createIsDown = true;
					}
				} else {
					movePower.y -= 800.0f * Time.deltaTime;

					if (isStruggle == true) {
						transform.rotation = Quaternion.Euler (0, 0, rotationCount + Mathf.Sin (30 * swingTime) * 20);

						if (newPosition.y < floorPositionY) {
							// On landing it returns to last frame's position instead of clamping
							// to the floor.
							newPosition = transform.position;

							// Each bounce keeps 80% of the launch, for example 350, 280, 224; at
							// 179.2 the bounces end with a higher jump of 350..380.
							if (startPower.y > 200) {
								startPower *= 0.8f;
								movePower = startPower ;
							} else {
								movePower.y = Random.Range(350.0f, 380.0f) ;

								isStruggle = false;


								// The flip starts from the current angle, which is 0..360, and
								// spins down to -360.
								rotationCount = transform.rotation.eulerAngles.z ;
							}
						}
					} else {
						transform.rotation = Quaternion.Euler (0, 0, rotationCount);
						// Spins at 1500 degrees per second; for example from 70 degrees it reaches
						// -360 in about 0.29 s.
						rotationCount -= 1500.0f * Time.deltaTime;

						if (newPosition.y < floorPositionY) {
							newPosition = transform.position;
							movePower = Vector3.zero ;

							// If it lands before finishing the turn, it keeps spinning on the spot
							// until the angle reaches -360.
							if (rotationCount <= -360) {
								rotationCount = 0.0f;
								transform.rotation = Quaternion.identity;

								moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
							}
						}

						if (rotationCount < -360.0f) {
							rotationCount = -360.0f;
							transform.rotation = Quaternion.identity;
						}
					}
				}

			} else {
				// For the first 2.1 s it hangs and swings ±40 degrees, and rotationCount follows
				// that angle.
				transform.rotation = Quaternion.Euler (0, 0, 0 + Mathf.Sin (2 * swingTime) * 40);
				rotationCount = 0 + Mathf.Sin (2 * swingTime) * 40;
			}

        }
        else if (moveState == CharaData.MOVE_STATE.SET_MOVE_POINT ) {

            // Chance of 5% per frame, so a new target comes after about 20 frames on average.
            if( Random.Range(0.0f, 100.0f) < 5.0f ){
                //目的地設定
                movePoint = charaDataScript.GetMovePoint( isLeft ) + new Vector3( Random.Range(-20.0f, 20.0f), Random.Range(-20.0f, 20.0f), 0 ) ;
            
                //移動速度をランダムに設定
                moveSpeed = Random.Range (300.0f, 330.0f);

                //移動状態に変化
                moveState = CharaData.MOVE_STATE.MOVE;

				SetTextureDirec (movePoint.x - newPosition.x) ;
            }          
        }
        else if( moveState == CharaData.MOVE_STATE.MOVE ) {
            //移動方向を計算(目的地ポイントの方向 - 現在のポイント)
            moveDirec = movePoint - newPosition ;
            moveDirec.Normalize() ;

			newPosition += moveDirec * moveSpeed * Time.deltaTime ;


            //回転
            transform.rotation = Quaternion.Euler( 0, 0, Mathf.Sin( 20 * swingTime ) * 15 ) ;
            
            //目的地到達
            if( Vector3.Distance( newPosition, movePoint ) < 5.0f ) {
                //移動状態に変化
                moveState = CharaData.MOVE_STATE.ACTION_A;

                transform.rotation = Quaternion.identity ;
            }

        }
        else if( moveState == CharaData.MOVE_STATE.ACTION_A ) {   
            // Hovers for 3 s with a small tilt wobble.
            transform.rotation = Quaternion.Euler( 0, 0, Mathf.Sin( 15 * swingTime ) * 4 ) ;
            
			if( randomMove == true )
			{
				// Horizontal drift speed is 30·sin(4t) and vertical is ±20·cos(8t), where
				// randomMove picks the vertical sign.
				newPosition += new Vector3( Mathf.Sin(moveTime * 4) * 30, Mathf.Cos(moveTime * 4 + moveTime * 4) * 20, 0 ) * Time.deltaTime ;
			}             
			else
			{
				newPosition += new Vector3( Mathf.Sin(moveTime * 4) * 30, -Mathf.Cos(moveTime * 4 + moveTime * 4) * 20, 0 ) * Time.deltaTime ;
			}   

            moveTime += Time.deltaTime ;

			// Faces the way this frame's drift moved.
			SetTextureDirec (newPosition.x - transform.position.x) ;

            if( moveTime > 3.0f ) {
                moveTime = 0 ;

				randomMove = false ;
				if ( Random.Range (0.0f, 100.0f) < 50.0f) {
					randomMove = true;
				}

                //ジャンプ力を設定
                movePower.y = Random.Range (250.0f, 300.0f);

				if (transform.position.x > 0) {
					movePower.x *= -1;
				}

                // The takeoff height becomes the landing height for the hop.
                floorPositionY = transform.position.y;
                moveState = CharaData.MOVE_STATE.ACTION_B ;
            }
        }
        else if( moveState == CharaData.MOVE_STATE.ACTION_B ) {
            //移動力を更新
            movePower.y -= 800.0f * Time.deltaTime ;

            // Hop under gravity of 800 per second squared; for example an upward speed of 275
            // stays airborne about 0.69 s.
            transform.rotation = Quaternion.Euler( 0, 0, Mathf.Sin( 30 * swingTime ) * 15 ) ;

            // Scaling is off during the hop and turned back on at landing.
            if (gameObject.GetComponent<SetCharaScale> ().enabled == true) {
                gameObject.GetComponent<SetCharaScale>().enabled = false ;
            }
            
            if( newPosition.y < floorPositionY ) {
                newPosition.y = floorPositionY ;
                movePower = Vector3.zero ;

                moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
                
                if (gameObject.GetComponent<SetCharaScale> ().enabled == false) {
                    gameObject.GetComponent<SetCharaScale>().enabled = true ;
                }

                transform.rotation = Quaternion.identity ;
            }
        }
	}

	/// <summary>
	/// Called every frame the cursor is over the collider, so the tap is accepted only while button
	/// 0 is held, and GO_OUT stops it from repeating.
	/// </summary>
	void OnMouseOver()
	{
		//タップ禁止
		if (gameManagerScript.GetGameState () == GameManager.GAME_STATE.TITLE) {
			return ;
		}

        //通常状態
		if (Input.GetMouseButton (0)) {
			//画面外には消えてない
			if( moveState != CharaData.MOVE_STATE.GO_OUT ) {
				//SE再生
				if (isKare == false) {
					GameObject.Find ("SoundManager").GetComponent<SoundManager> ().PlaySE (SoundManager.SE.GAKI_TAP);
				} else {
					GameObject.Find ("SoundManager").GetComponent<SoundManager> ().PlaySE (SoundManager.SE.GAKI_BAD);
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

				//タップ数をセーブ
				GameObject.Find ("CharaCreateManager").GetComponent<CharaCreateManager> ().AddTapNum (myId) ;

				//グッズ生成判定
				GameObject.Find("GoodsCreateManager").GetComponent<GoodsCreateManager>().CreateJudge( transform.position ) ;

				//タップされた状態に変更
				moveState = CharaData.MOVE_STATE.GO_OUT ;


				// A kare character gives one kare coin; otherwise the coin count comes from the
				// manager for this id.
				if (isKare == true) {
					GameObject coinObjClone = Instantiate (coinObj, transform.position, Quaternion.identity);
					coinObjClone.GetComponent<Coin> ().SetKareCoin () ;
				} else {
					for (int i = 0; i < charaCreateManagerScript.GetCreateCoinNum (myId); i++) {
						Instantiate (coinObj, transform.position, Quaternion.identity) ;
					}
				}


				//移動力をセット
				movePower.x = Random.Range(400.0f, 450.0f) ;

				// Horizontal launch speed is 400..450 with a random sign, and upward speed is
				// 700..800.
				if (Random.Range (0.0f, 100.0f) < 50.0f) {
					movePower.x *= -1 ;
				}
                movePower.y = Random.Range(700.0f, 800.0f) ;

				transform.rotation = Quaternion.identity;

				gakiCommonScript.TapCommon(isLeft) ;

				// Enables the scaler and runs its Update once to apply the scale, then disables it
				// so the scale stays fixed during flight.
				gameObject.GetComponent<SetCharaScale> ().enabled = true ;

				SetTextureDirec(-movePower.x) ;
	
				GetComponent<SetCharaScale> ().Update ();
				gameObject.GetComponent<SetCharaScale> ().enabled = false ;

				// Starts the tap spin from zero.
				rotationCount = 0 ;
			}
		}
	}

	private void SetTextureDirec( float DirecX ) 
	{
		// Negative x gives 1, zero or positive gives -1.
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

	public void OnIsKare()
	{
		// GakiCommon is fetched in Start, so a call made before Start fetches it here.
		if (gakiCommonScript == null) {
			gakiCommonScript = gameObject.GetComponent<GakiCommon> () ;
		}
		isKare = true ;
		gakiCommonScript.InitKareMove () ;

		gameObject.GetComponent<SpriteRenderer> ().sprite = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>().GetKareSprite (myId); 
	}
}
