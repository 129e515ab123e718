/*
 * Drives one tappable character through a per-frame state machine. A fresh spawn appears upside
 * down above the field, sinks, rises, rights itself, swings, then spins and bounces down to floor
 * height before it starts moving. After that it repeatedly flies straight to a random CharaData
 * point, wobbles there for three seconds, hops and waits for the next point. When ExecManager
 * reports that kareChangeTime has passed, GakiCommon takes over movement in the kare state. A
 * left-button press outside the title state records the catch, spawns coins and throws it sideways
 * and up, spinning, until it leaves the dead-point box. swingTime, rotationCount, moveTime,
 * createIsDown and floorPositionY carry timing, angle and landing height between phases.
 */
using UnityEngine;
public class MushiSenshi :
MonoBehaviour {
    private CharaData.MOVE_STATE moveState;
    private float moveSpeed;
    private float floorPositionY;
    private float swingTime;
    public GameObject coinObj;
    private CharaData charaDataScript;
    private int myId;
    private bool isLeft;
    private float rotationCount = 0.0f;
    private float moveTime =0.0f;
    private bool randomMove = false;
    private GakiCommon gakiCommonScript;
    private bool isKare;
    private ExecManager execManagerScript;
    private CharaCreateManager charaCreateManagerScript;
    private bool isLoad = false;
    private GameManager gameManagerScript;
    private Vector3 moveDirec = Vector3.zero, movePower = Vector3.zero;
    private Vector3 movePoint = Vector3.zero;
    private bool createIsDown = true;
    private Vector3 newPosition = Vector3.zero;

    void Start() {
        gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();
        charaDataScript = GameObject.Find("CharaData").GetComponent<CharaData>();
        execManagerScript = GameObject.Find("ExecManager").GetComponent<ExecManager>();
        charaCreateManagerScript = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>();

        if (!isLoad) {
            //移動地点を決めておく
            movePoint = charaDataScript.GetCreatePoint(isLeft) + new Vector3(Random.Range(-20.0f, 20.0f), Random.Range(-20.0f, 20.0f), 0.0f);
            // Both sides use a floor height of 110 for the spawn bounce.
            if (!isLeft) {
                floorPositionY = 110.0f;
            } else {
                floorPositionY = 110.0f;
            }

            // A random value in -1..1 gives an even chance of either facing.
            SetTextureDirec(Random.Range(-1.0f, 1.0f));
        }
    }

    //public
    /*
	 * セット画面位置
	 */
    public void SetScreenPoint(bool setState) {
        isLeft = setState;
    }

    public void SetIsLoad() {
        isLoad = true;
    }

    /*
	 * 初期化
	 */
    public void SetInit(int setId) {        
        gakiCommonScript = GetComponent<GakiCommon>();

        myId = setId;
        GetComponent<SpriteRenderer>().sprite = GameObject.Find("ZukanManager").GetComponent<ZukanManager>().GetSprite(setId);

        Vector3 position = Vector3.zero;

        /*
         * ロードじゃない
         */
        if (!isLoad) {
            if (!isLeft) {
                // Fresh spawns start at y 350 on the right or 330 on the left and are turned 180°
                // so the CREATE phase can sink them upside down.
                position = new Vector3(Random.Range(380.0f, 610.0f),350.0f,0.0f);
            } else {
                position = new Vector3(Random.Range(-120.0f, 90.0f),330.0f,0.0f);
            }
            transform.rotation = Quaternion.Euler(0.0f, 0.0f, 180.0f);
        } else {
            if (!isLeft) {
                position = new Vector3(Random.Range(365.0f, 675.0f), Random.Range(-30.0f, 60.0f) ,0.0f);
            } else {
                position = new Vector3(Random.Range(-85.0f, 85.0f) ,Random.Range(-123.0f, 59.0f), 0.0f);
            }
            // Loaded characters skip the spawn routine and wait for a move target at a random
            // spot.
            moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
        }

        transform.position = position;
    }

    void Update() {
        // Movement is accumulated on this copy and written back once per branch.
        newPosition = transform.position;

        /*
         * カレー状態じゃない場合
         */
        if (!isKare && moveState != CharaData.MOVE_STATE.GO_OUT) {
            // UpdateNormalMove adjusts newPosition directly, then movePower from the bounce and
            // hop phases is added.
            UpdateNormalMove();
            newPosition += movePower * Time.deltaTime;
            transform.position = newPosition;
            swingTime += Time.deltaTime;

        } else {
            if (moveState != CharaData.MOVE_STATE.GO_OUT) {
                gakiCommonScript.SetKareMoveUpdate();
            }
        }

        /*
         * タップ ガキ処理
         */
        if (moveState==CharaData.MOVE_STATE.GO_OUT) {
            // Travelling left turns the angle up and travelling right turns it down, at 200° per
            // second.
            if (movePower.x < 0) {
                transform.rotation = Quaternion.Euler(0, 0, rotationCount);
                rotationCount += 200.0f * Time.deltaTime;
            } else {
                transform.rotation = Quaternion.Euler(0, 0, rotationCount);
                rotationCount -= 200.0f * Time.deltaTime;
            }

            // Gravity of 1300 per second squared against 500–800 upward speed puts the peak about
            // 0.38–0.62 s after the tap.
            movePower.y -= 1300.0f * Time.deltaTime;
            newPosition += movePower * Time.deltaTime;
            transform.position = newPosition;
            swingTime += Time.deltaTime;

            // The character is destroyed once it is outside the dead-point box on any axis.
            if (newPosition.y > CharaData.deadPointMax.y || newPosition.y < CharaData.deadPointMin.y ||
                newPosition.x < CharaData.deadPointMin.x || newPosition.x > CharaData.deadPointMax.x) {
                Destroy(gameObject);
            }

        } else {
            if (!isKare) {
                // Checked only while not going out and not yet kare. movePower and rotation are
                // cleared so GakiCommon starts from rest and upright.
                if (execManagerScript.GetElapseSecFromEnd()>=CharaCreateManager.kareChangeTime) {
                    movePower = Vector3.zero;
                    transform.rotation = Quaternion.identity;

                    isKare = true;

                    gakiCommonScript.InitKareMove();
                    GetComponent<SpriteRenderer>().sprite = charaCreateManagerScript.GetKareSprite(myId);
                }
            }
        }
    }

    private void UpdateNormalMove() {
        switch (moveState) {
            case CharaData.MOVE_STATE.CREATE:
                // While the scaler is disabled, the scale is set once per frame for the floor
                // height.
                if (GetComponent<SetCharaScale>().enabled == false) {
                    GetComponent<SetCharaScale>().SetScale(floorPositionY);
                    GetComponent<SetCharaScale>().enabled = false;
                }
                //落下中
                if (createIsDown) {
                    transform.rotation = Quaternion.Euler(0, 0, 180.0f+Mathf.Sin(swingTime*10.0f)*0.8f);
                    newPosition.y -= 30.0f * Time.deltaTime;
                    if (newPosition.y<265.0f) {
                        createIsDown = false;
                    }
                } else 
                if(newPosition.y>300.0f) {
                    transform.rotation =Quaternion.Lerp(transform.rotation,Quaternion.identity,0.05f);
                    if (transform.rotation.eulerAngles.z>355 || transform.rotation.eulerAngles.z<5) {
                        moveState = CharaData.MOVE_STATE.CREATE_ACTION;
                        swingTime = 0.0f;
                        transform.rotation = Quaternion.identity;
                    }
                }else {
                    // Between 265 and 300 it rises at 65 per second, which is about 0.54 s for the
                    // full 35 units.
                    transform.rotation = Quaternion.Euler(0,0,180.0f+Mathf.Sin(swingTime*12.0f)*4.0f);
                    newPosition.y += 65.0f*Time.deltaTime;
                }
                break;

            case CharaData.MOVE_STATE.CREATE_ACTION:
                /*
                 * 動作が完了するまで
                 */

                if (swingTime > 2.1f) {
                    // createIsDown is false after CREATE, so this branch runs first: it falls
                    // under gravity of 800 while spinning at 570° per second.
                    if (!createIsDown) {
                        movePower.y -= 800.0f * Time.deltaTime;

                        transform.rotation = Quaternion.Euler(0,0,rotationCount);
                        rotationCount -= 570.0f*Time.deltaTime;
                        // Past one full turn, this identity overrides the line above every frame,
                        // so it stays upright.
                        if (rotationCount<-360.0f) {
                            transform.rotation = Quaternion.identity;
                        }

                        /*
                         * 接地したなら
                         */
                        if (newPosition.y < floorPositionY) {
                            // The first landing clamps to the floor and bounces up at 450–500.
                            // Setting createIsDown sends later frames to the other branch.
                            newPosition.y = floorPositionY;
                            movePower = new Vector3(0, Random.Range(450.0f, 500.0f), 0);
                            createIsDown = true;
                            transform.rotation = Quaternion.identity;
                        }
                    } else {
                        movePower.y -= 800.0f * Time.deltaTime;

                        /*
                         * 接地したなら
                         */
                        if (newPosition.y < floorPositionY) {
                            // The second landing stops all velocity without clamping y, and it
                            // starts waiting for a target.
                            movePower = Vector3.zero;
                            moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
                        }
                    }
                } else {
                    transform.rotation = Quaternion.Euler(0,0,0 + 
                    Mathf.Sin(swingTime * 2.0f) * 40.0f);
                    rotationCount = 0 + Mathf.Sin(swingTime * 2.0f) * 40.0f;
                }

                break;

            case CharaData.MOVE_STATE.SET_MOVE_POINT:
                // The 5% chance is rolled per frame, about twenty frames on average, and the speed
                // is 300–330.
                if (Random.Range(0.0f,100.0f)<5.0f) {
                    movePoint = charaDataScript.GetMovePoint(isLeft) + 
                    new Vector3(Random.Range(-20.0f, 20.0f),Random.Range(-20.0f, 20.0f), 0);
                    moveSpeed = Random.Range(300.0f, 330.0f);
                    moveState = CharaData.MOVE_STATE.MOVE;

                    SetTextureDirec(movePoint.x - newPosition.x);
                }
                break;
            case CharaData.MOVE_STATE.MOVE:
                // y is kept, so it flies straight at the target in both axes.
                moveDirec = (movePoint-newPosition);
                moveDirec.Normalize();
                newPosition += moveDirec * moveSpeed * Time.deltaTime;
                transform.rotation = Quaternion.Euler(0, 0, Mathf.Sin(swingTime * 20.0f) * 15.0f);

                // Arrival uses full 2D distance under 5 units.
                if (Vector3.Distance(newPosition,movePoint) < 5.0f) {
                    moveState = CharaData.MOVE_STATE.ACTION_A;
                    transform.rotation = Quaternion.identity;
                }
                break;

            case CharaData.MOVE_STATE.ACTION_A:
                //モワモワする
                transform.rotation = Quaternion.Euler(0, 0, Mathf.Sin(swingTime * 15.0f) * 4.0f);

                if (randomMove) {
                    // The drift is sin(4t)×30 horizontally and cos(8t)×20 vertically, since
                    // moveTime×4 is added twice. randomMove flips the vertical sign.
                    newPosition += new Vector3(Mathf.Sin(moveTime*4.0f) * 30.0f, Mathf.Cos(moveTime*4.0f + moveTime*4.0f) * 20.0f, 0.0f) * Time.deltaTime;
                } else {
                    newPosition += new Vector3(Mathf.Sin(moveTime*4.0f) * 30.0f, -Mathf.Cos(moveTime*4.0f + moveTime*4.0f) * 20.0f, 0.0f) * Time.deltaTime;
                }

                moveTime += Time.deltaTime;
                // transform.position still holds last frame's position, so the facing follows this
                // frame's horizontal drift.
                SetTextureDirec(newPosition.x - transform.position.x);

                // After 3 s it rerolls randomMove at 50%, then hops at 250–300 upward and records
                // its current y as the landing height.
                if (moveTime>3.0f) {
                    moveTime = 0.0f;
                    randomMove = false;
                    if (Random.Range(0.0f, 100.0f)<50.0f) {
                        randomMove = true;
                    }
                    movePower.y = Random.Range(250.0f, 300.0f);
                    if (transform.position.x>0) {
                        movePower.x *= -1.0f;
                    }
                    floorPositionY = transform.position.y;
                    moveState = CharaData.MOVE_STATE.ACTION_B;
                }
                break;

            case CharaData.MOVE_STATE.ACTION_B:
                // The scaler stays off during the hop and is switched back on at landing.
                GetComponent<SetCharaScale>().enabled = false;
                // With gravity of 800, a 250–300 hop lasts about 0.63–0.75 s before falling below
                // the starting y.
                movePower.y -= 800.0f * Time.deltaTime;
                    // The position is clamped to the recorded height so the hop ends where it
                    // began.
                    if (newPosition.y < floorPositionY) {
                        newPosition.y = floorPositionY;
                    movePower = Vector3.zero;
                    moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
                    GetComponent<SetCharaScale>().enabled = true;
                    }
                break;
        }
    }

    //コライダー上にあって、タップしたとする
    private void OnMouseOver() {
        // Taps are ignored while the game is on the title screen.
        if (gameManagerScript.GetGameState() == GameManager.GAME_STATE.TITLE) {
            return;
        }

        // GetMouseButton is true every frame the button is held. The GO_OUT check lets one press
        // count only once.
        if (Input.GetMouseButton(0)) {
            if (moveState != CharaData.MOVE_STATE.GO_OUT) {
                if (!isKare)
                    GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_TAP);
                else
                    GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_BAD);

                ZukanManager zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
                // The first catch of this id marks it as gotten and creates the notice and new
                // mark.
                if (!zukanManagerScript.IsGet(myId)) {
                    zukanManagerScript.SetIsGet(myId);

                    ZukanDetailManager zukanDetailManagerScript = GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>();
                    zukanDetailManagerScript.CreateNoticeObj(false);
                    zukanDetailManagerScript.SetIsCreateNewMark(myId);
                }

                GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>().AddTapNum(myId);

                GameObject.Find("GoodsCreateManager").GetComponent<GoodsCreateManager>().CreateJudge(transform.position);

                moveState = CharaData.MOVE_STATE.GO_OUT;

                //生成した
                if (isKare) {
                    // A kare character drops a single coin flagged by SetKareCoin. Otherwise
                    // GetCreateCoinNum is re-read on each loop pass to bound the count.
                    GameObject coin = Instantiate(coinObj, transform.position, Quaternion.identity);
                    coin.GetComponent<Coin>().SetKareCoin();
                } else {
                    for (int i = 0; i < charaCreateManagerScript.GetCreateCoinNum(myId); i++) {
                        Instantiate(coinObj, transform.position, Quaternion.identity);
                    }
                }

                // The throw is 200–250 sideways in a random direction and 500–800 upward.
                movePower.x = Random.Range(200.0f, 250.0f);

                if (Random.Range(0.0f, 100.0f) < 50.0f) {
                    movePower.x *= -1.0f;
                }

                movePower.y = Random.Range(500.0f, 800.0f);

                transform.rotation = Quaternion.identity;

                gakiCommonScript.TapCommon(isLeft);

                // The scaler is enabled long enough to set the facing and run its Update once,
                // then disabled for the flight.
                GetComponent<SetCharaScale>().enabled = true;

                // The sign is negated, so moving right (positive x) passes a negative value and
                // selects facing 1.
                SetTextureDirec(-movePower.x);

                GetComponent<SetCharaScale>().Update();

                GetComponent<SetCharaScale>().enabled = false;

                // The spin in Update starts from upright.
                rotationCount = 0.0f;
            }
        }
    }

    /// <summary>
    /// Negative x passes 1 to SetCharaScale. Zero or positive passes -1.
    /// </summary>
    void SetTextureDirec(float DirecX) {
        if (DirecX < 0) {
            GetComponent<SetCharaScale>().SetTextureDirec(1.0f);
        } else {
            GetComponent<SetCharaScale>().SetTextureDirec(-1.0f);
        }
    }

    /*
	 * セーブ
	 */
    public void Save(int saveIndex) {
        // Keys are the name plus the index, so index 3 writes "isLeft3", "isKare3" and "myId3".
        // Position and state are not saved.
        if (isLeft) {
            PlayerPrefs.SetInt("isLeft"+saveIndex.ToString(), 1);
        } else {
            PlayerPrefs.SetInt("isLeft" + saveIndex.ToString(), 0);
        }

        if (isKare) {
            PlayerPrefs.SetInt("isKare" + saveIndex.ToString(), 1);
        } else {
            PlayerPrefs.SetInt("isKare" + saveIndex.ToString(), 0);
        }

        PlayerPrefs.SetInt("myId" + saveIndex.ToString(), myId);
    }

    /// <summary>
    /// Fetches GakiCommon and CharaCreateManager itself, so it does not depend on SetInit or Start
    /// having run first. myId must already be set for the kare sprite lookup.
    /// </summary>
    public void OnIsKare() {
        if (gakiCommonScript == null) {
            gakiCommonScript = GetComponent<GakiCommon>();
        }
        isKare = true;
        gakiCommonScript.InitKareMove();
        GetComponent<SpriteRenderer>().sprite = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>().GetKareSprite(myId);
    }
}
