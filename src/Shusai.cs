/*
 * Drives one tappable character sprite. Untapped, it walks toward a point near CharaData's create
 * point, then loops: wait for a random destination, walk there, run a two-second hop routine. When
 * tapped it pays out coins, bounces in place, then flies off and is destroyed outside the
 * CharaData dead-point box. SetScreenPoint and, when restoring, SetIsLoad must run before SetInit,
 * and SetInit before Start, since each reads what the earlier ones set. Each Update copies the
 * transform into newPosition, lets the current state move it, adds movePower and writes it back.
 */
using UnityEngine;

public class Shusai : MonoBehaviour {

	/// <summary>
	/// Normalized while walking, but in ACTION_A and after a tap it holds unnormalized offsets
	/// whose length scales each step.
	/// </summary>
	private Vector3 moveDirec=Vector3.zero;
	private Vector3 movePower=Vector3.zero;
	/// <summary>
	/// Launch velocity of the tap bounce; a positive y means the bounce is still running, and zero
	/// starts the fly-off.
	/// </summary>
	private Vector3 startPower=Vector3.zero;
	private CharaData.MOVE_STATE moveState;
	private Vector3 movePoint=Vector3.zero;
	private float moveSpeed;
	/// <summary>
	/// The height at the moment of the tap, which the bounce treats as the ground.
	/// </summary>
	private float floorPositionY;
	private float swingTime=0.0f;

	public GameObject	coinObj;

	private CharaData	charaDataScript;
	private Vector3		newPosition=Vector3.zero;
	private int 		myId;
	private bool		isLeft;
    private GakiCommon  gakiCommonScript;
	private bool		isKare=false;
	private ExecManager	execManagerScript;
	private CharaCreateManager	charaCreateManagerScript;
	/// <summary>
	/// Selects the mirrored hop pattern in ACTION_A, whose first step goes up-left instead of
	/// up-right.
	/// </summary>
	private bool		randomMove=false;
    private float       moveTime=0.0f;
	private bool		isLoad=false;
	private GameManager		gameManagerScript;

	/// <summary>
	/// Restored characters are placed straight into the wander area in SET_MOVE_POINT, and Start
	/// skips the entry walk.
	/// </summary>
	public void SetIsLoad(){
		isLoad=true;
	}

	// Use this for initialization
	void Start () {
		gameManagerScript=GameObject.Find("GameManager").GetComponent<GameManager>();
		charaDataScript=GameObject.Find("CharaData").GetComponent<CharaData>();
        execManagerScript=GameObject.Find("ExecManager").GetComponent<ExecManager>();
        charaCreateManagerScript=GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>();

        if(isLoad==false){
			// Up to 20 units of jitter on each axis, so characters on one side head to slightly
			// different spots.
			movePoint=charaDataScript.GetCreatePoint(isLeft)+new Vector3(Random.Range(-20.0f,20.0f),Random.Range(-20.0f,20.0f),0.0f);
			SetTextureDirec(movePoint.x-this.transform.position.x);
			moveSpeed=Random.Range(50.0f,80.0f);
		}
    }

	public void SetScreenPoint(bool setState){
        isLeft=setState;
	}

	/// <summary>
	/// A fresh right-side character starts at x 300–310 or, half the time, 780–850; a fresh
	/// left-side one at x 150–250, negated half the time; restored ones land in a fixed rectangle
	/// per side.
	/// </summary>
	public void SetInit(int setId){
        gakiCommonScript=GetComponent<GakiCommon>();
		myId=setId;
		GetComponent<SpriteRenderer>().sprite=GameObject.Find("ZukanManager").GetComponent<ZukanManager>().GetSprite(setId);
		Vector3 initPosition=Vector3.zero;
		if(isLoad==false){
			if(isLeft==false){
				initPosition=new Vector3(Random.Range(300.0f,310.0f),Random.Range(60.0f,80.0f),0.0f);
				if(Random.Range(0,100)<50){
					initPosition.x=Random.Range(780.0f,850.0f);
				}
			}else{
				initPosition=new Vector3(Random.Range(150.0f,250.0f),Random.Range(80.0f,100.0f),0.0f);
				if(Random.Range(0,100)<50){
					initPosition.x*=-1.0f;
				}
			}
		}else{
			if(isLeft==false){
				initPosition=new Vector3(Random.Range(365.0f,675.0f),Random.Range(-30.0f,60.0f),0.0f);
			}else{
				initPosition=new Vector3(Random.Range(-85.0f,85.0f),Random.Range(-123.0f,59.0f),0.0f);
			}
			moveState=CharaData.MOVE_STATE.SET_MOVE_POINT;
		}

		transform.position=initPosition;
	}
	
	// Update is called once per frame
	void Update () {
		// Reading the transform fresh each frame lets every state step newPosition and have the
		// sum written back once.
		newPosition=this.transform.position;
		if(isKare==false && moveState!=CharaData.MOVE_STATE.GO_OUT){
			UpdateNormalMove();
			newPosition+=movePower*Time.deltaTime;
			this.transform.position=newPosition;
			swingTime+=Time.deltaTime;
		}else{
			if(moveState!=CharaData.MOVE_STATE.GO_OUT){
                // Once Kare, GakiCommon moves the character each frame unless it has been tapped.
                gakiCommonScript.SetKareMoveUpdate();
            }
        }
		
		if(moveState==CharaData.MOVE_STATE.GO_OUT){
			transform.rotation=Quaternion.Euler(0.0f,0.0f,Mathf.Sin(swingTime*20.0f)*15.0f);
			
			// The bounce uses 700 units/s² of gravity; each landing scales the launch by 0.7 on x
			// and 0.8 on y, e.g. y 320 gives 256, 204.8, 163.84, then 131.07, which is under 150
			// and ends it.
			if(startPower.y>0.0f){
				movePower.y-=700.0f*Time.deltaTime;
				if(newPosition.y<floorPositionY){
					startPower.x*=0.7f;
					startPower.y*=0.8f;
					movePower=startPower;
					newPosition.y=floorPositionY;
					if(startPower.y<150.0f){
						movePower.x*=0.9f;
						movePower=Vector3.zero;
						startPower=Vector3.zero;	
					}
				}
			}else{
            	// Scaling comes back on, and speed grows 10% per frame, e.g. 150 becomes about 389
            	// after ten frames, until the position leaves the dead-point box.
            	GetComponent<SetCharaScale>().enabled=true;
				newPosition+=moveDirec*moveSpeed*Time.deltaTime;
				moveSpeed*=1.1f;			
			}
			newPosition+=movePower*Time.deltaTime;
			this.transform.position=newPosition;
			swingTime+=Time.deltaTime;

			if(newPosition.y>CharaData.deadPointMax.y || newPosition .y<CharaData.deadPointMin.y || newPosition .x<CharaData.deadPointMin.x || newPosition.x>CharaData.deadPointMax.x){
				Destroy(gameObject);
			}
		}else if(isKare==false && execManagerScript.GetElapseSecFromEnd()>=CharaCreateManager.kareChangeTime){
            // Runs only once, because isKare is set here: clears any push, resets rotation and
            // swaps in the Kare sprite for this id.
            gakiCommonScript.InitKareMove();
            movePower=Vector3.zero;
			transform.rotation=Quaternion.identity;
            isKare=true;
            GetComponent<SpriteRenderer>().sprite=charaCreateManagerScript.GetKareSprite(myId);
        }
	}

    /// <summary>
    /// Each state only moves newPosition; Update writes it to the transform afterwards.
    /// </summary>
    private void UpdateNormalMove(){		

		switch(moveState){
			case CharaData.MOVE_STATE.CREATE:
				moveDirec=movePoint-newPosition;
				moveDirec.Normalize();
				newPosition+=moveDirec*moveSpeed*Time.deltaTime;

				transform.rotation=Quaternion.Euler(0.0f,0.0f,Mathf.Sin(swingTime*20.0f)*6.0f);

				// Arrival is accepted within 5 units, since fixed-size steps rarely land exactly
				// on the point.
				if(Vector3.Distance(newPosition,movePoint)<5.0f){
					moveState=CharaData.MOVE_STATE.SET_MOVE_POINT;
					transform.rotation=Quaternion.identity;
				}
				break;
			case CharaData.MOVE_STATE.SET_MOVE_POINT:
				// A 2% chance per frame, about 50 frames of waiting on average.
				if(Random.Range(0.0f,100.0f)<2.0f){
					movePoint=charaDataScript.GetMovePoint(isLeft)+new Vector3(Random.Range(-20.0f,20.0f),Random.Range(-20.0f,20.0f),0.0f);
					moveSpeed=Random.Range(50.0f,80.0f);
					moveState=CharaData.MOVE_STATE.MOVE;
					SetTextureDirec(movePoint.x-newPosition.x);
				}
				break;
			case CharaData.MOVE_STATE.MOVE:
				moveDirec=movePoint-newPosition;
				moveDirec.Normalize();
				newPosition+=moveDirec*moveSpeed*Time.deltaTime;
				
				transform.rotation=Quaternion.Euler(0.0f,0.0f,Mathf.Sin(swingTime*20.0f)*6.0f);

				if(Vector3.Distance(newPosition,movePoint)<5.0f){
					moveState=CharaData.MOVE_STATE.ACTION_A;
					transform.rotation=Quaternion.identity;
					randomMove=false;
					if(Random.Range(0.0f,100.0f)<50.0f){
						randomMove=true;
					}
					moveSpeed=Random.Range(50.0f,80.0f);
					moveTime=0.0f;
				}
				break;
			case CharaData.MOVE_STATE.ACTION_A:
				transform.rotation=Quaternion.Euler(0.0f,0.0f,Mathf.Sin(swingTime*20.0f)*5.0f);
                // moveTimeRate is the fraction of a 2 s cycle: below 0.3 or above 0.9 it steps up,
                // between 0.5 and 0.8 down, elsewhere it pauses; e.g. moveTime 1.2 gives 0.6, a
                // down step.
                float oneCycleTime=2.0f;
                float moveTimeRate=moveTime/oneCycleTime;

				// After the cycle it stands still, leaving ACTION_A with a 2% chance per frame.
				if(moveTime>oneCycleTime){
					transform.rotation=Quaternion.identity;
					moveSpeed=0.0f;
					moveDirec=Vector3.zero;
					if(Random.Range(0.0f,100.0f)<2.0f){
						moveState=CharaData.MOVE_STATE.SET_MOVE_POINT;
					}
				}else{
					if(randomMove==false){
                        if(moveTimeRate<0.3f || moveTimeRate>0.9f){
                            moveDirec=new Vector3(0.07f,0.2f);  
							SetTextureDirec(moveDirec.x);
                        }else if((moveTimeRate>0.5f && moveTimeRate<0.7f) || ( moveTimeRate>0.7f && moveTimeRate<0.8f)){
                            moveDirec=new Vector3(-0.07f,-0.2f);    
							SetTextureDirec(moveDirec.x);
                        }else{
                            // Each paused frame rerolls randomMove and speed, so later steps in
                            // the same cycle may switch to the mirrored pattern.
                            moveDirec=Vector3.zero;
                            transform.rotation=Quaternion.identity;
                            randomMove=false;
                            if(Random.Range(0.0f,100.0f)<50.0f){
                                randomMove=true;
                            }
                            moveSpeed=Random.Range(50.0f,80.0f);
                        }
					}else{
						
						if(moveTimeRate<0.3f || moveTimeRate>0.9f){
						    moveDirec=new Vector3(-0.07f,0.2f); 
							SetTextureDirec(moveDirec.x);
						}else if((moveTimeRate>0.5f && moveTimeRate<0.7f) || ( moveTimeRate>0.7f && moveTimeRate<0.8f)){
						    moveDirec=new Vector3(0.07f,-0.2f); 	
							SetTextureDirec(moveDirec.x);
						}else{
						    moveDirec=Vector3.zero;
						    transform.rotation=Quaternion.identity;
						    randomMove=false;
						    if(Random.Range(0.0f,100.0f)<50.0f){
						        randomMove=true;
						    }
						    moveSpeed=Random.Range(50.0f,80.0f);
						}
					}
				}
			
				moveTime+=Time.deltaTime;

				newPosition+=moveDirec*moveSpeed*Time.deltaTime;
				break;
		}
    }

	/// <summary>
	/// Fires while the left button is held over the collider; setting GO_OUT stops repeats, and the
	/// title state is ignored.
	/// </summary>
	void OnMouseOver(){
		if(gameManagerScript.GetGameState()==GameManager.GAME_STATE.TITLE){
			return;
		}
		if(Input.GetMouseButton(0)){
			if(moveState !=CharaData.MOVE_STATE.GO_OUT){
				if(isKare==false){
					GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_TAP);
				}else{
					GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_BAD);
				}
                ZukanManager zukanManagerScript=GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
				// The first tap of this id records it in ZukanManager and raises a notice and new
				// mark.
				if(zukanManagerScript.IsGet(myId)==false){
					zukanManagerScript.SetIsGet(myId);
					ZukanDetailManager zukanDetailManagerScript=GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>();
					zukanDetailManagerScript.CreateNoticeObj(false);
					zukanDetailManagerScript.SetIsCreateNewMark(myId);
				}
				charaCreateManagerScript.AddTapNum(myId);
                GameObject.Find("GoodsCreateManager").GetComponent<GoodsCreateManager>().CreateJudge(this.transform.position);
				moveState=CharaData.MOVE_STATE.GO_OUT;
				// Each axis is random in -1..1 but capped at 0.4, so it can head fully left or
				// down but only partly right or up.
				moveDirec=new Vector3(Random.Range(-1.0f,1.0f),Random.Range(-1.0f,1.0f),0.0f);
				moveDirec.x=Mathf.Min(moveDirec.x,0.4f);
				moveDirec.y=Mathf.Min(moveDirec.y,0.4f);
				moveSpeed=Random.Range(150.0f,200.0f);
                // A Kare character yields one coin flagged by SetKareCoin; otherwise
                // CharaCreateManager sets the count for this id.
                if(isKare==true){
                    GameObject createCoinObj=Instantiate(coinObj,this.transform.position,Quaternion.identity);
                    createCoinObj.GetComponent<Coin>().SetKareCoin();
                }else{
                    for(int i=0;i<charaCreateManagerScript.GetCreateCoinNum(myId);i++){
						Instantiate(coinObj,this.transform.position,Quaternion.identity);
					}
                }
				// The bounce launches 80–100 sideways and 300–350 up, with x flipped against
				// moveDirec.x so the hop leans away from the later flight.
				movePower=new Vector3(Random.Range(80.0f,100.0f),Random.Range(300.0f,350.0f),0.0f);
				if(moveDirec.x>0.0f){
					movePower.x*=-1.0f;
				}
				startPower=movePower;
				floorPositionY=newPosition.y;
				transform.rotation=Quaternion.identity;

                gakiCommonScript.TapCommon(isLeft);     

				SetTextureDirec(moveDirec.x);
				GetComponent<SetCharaScale>().enabled=false;
			}
		}
	}

	private void SetTextureDirec(float DirecX){
		if(DirecX < 0.0f){
			GetComponent<SetCharaScale>().SetTextureDirec(1.0f);
		}else{
			GetComponent<SetCharaScale>().SetTextureDirec(-1.0f);
		}
	}

	/// <summary>
	/// Stores isLeft, isKare and myId as ints under keys suffixed with the index, e.g. index 3
	/// writes isLeft3; position and state are rebuilt by SetInit.
	/// </summary>
	public void Save(int saveIndex){
		if(isLeft==true){
			PlayerPrefs.SetInt("isLeft"+saveIndex.ToString(),1);
		}else{
			PlayerPrefs.SetInt("isLeft"+saveIndex.ToString(),0);
		}
		if(isKare==true){
			PlayerPrefs.SetInt("isKare"+saveIndex.ToString(),1);
		}else{
			PlayerPrefs.SetInt("isKare"+saveIndex.ToString(),0);
		}
		PlayerPrefs.SetInt("myId"+saveIndex.ToString(),myId);
	}

	/// <summary>
	/// gakiCommonScript is fetched here when SetInit has not yet set it.
	/// </summary>
	public void OnIsKare(){
		if(gakiCommonScript==null){
			gakiCommonScript=GetComponent<GakiCommon>();
		}
		isKare=true;
		gakiCommonScript.InitKareMove();
        GetComponent<SpriteRenderer>().sprite=GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>().GetKareSprite(myId);
	}
}
