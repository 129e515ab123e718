/*
 * Drives one tappable character through a per-frame state machine. It walks horizontally toward a
 * jittered target point, steps vertically onto it, then idles until a random roll picks a new
 * target from CharaData. Once ExecManager reports that kareChangeTime has passed, it switches to
 * the kare state, where GakiCommon takes over movement and the sprite is swapped. A left-button
 * press over its collider, outside the title state, records the catch, spawns coins and launches
 * it upward under gravity until it leaves the CharaData dead-point box and is destroyed. SetInit
 * and Start both read isLeft and isLoad, so SetScreenPoint and SetIsLoad only affect placement if
 * they are called before those run.
 */
using UnityEngine;
public class Matti :
MonoBehaviour {
    private CharaData.MOVE_STATE moveState;
    private float moveSpeed;
    private float swingTime;
    public GameObject coinObj;
    private CharaData charaDataScript;
    private int myId;
    private bool isLeft;
    private GakiCommon gakiCommonScript;
    private bool isKare;
    private ExecManager execManagerScript;
    private CharaCreateManager charaCreateManagerScript;
    private bool isLoad = false;
    private GameManager gameManagerScript;
    private Vector3 moveDirec = Vector3.zero, movePower = Vector3.zero;
    private Vector3 movePoint = Vector3.zero;
    private Vector3 newPosition = Vector3.zero;

    void Start() {
        gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();
        charaDataScript = GameObject.Find("CharaData").GetComponent<CharaData>();
        execManagerScript = GameObject.Find("ExecManager").GetComponent<ExecManager>();
        charaCreateManagerScript = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>();

        if (!isLoad) {
            // The first target is the side's create point jittered by up to ±20 on x and y. It is
            // used by the first walk after the CREATE state.
            movePoint = charaDataScript.GetCreatePoint(isLeft) + new Vector3(Random.Range( -20.0f,20.0f),Random.Range(-20.0f,20.0f),0.0f);

            // movePower is still zero here, so this takes the non-negative branch of
            // SetTextureDirec.
            SetTextureDirec(movePower.x);
        }
    }

    //public
    /*
	 * セット画面位置
	 */
    public void SetScreenPoint(bool setState) {
        // The side flag picks spawn ranges, target points and the Save value, and is passed to
        // GakiCommon.TapCommon.
        isLeft = setState;
    }

    public void SetIsLoad() {
        // A loaded instance skips target setup in Start. SetInit gives it a random spot and starts
        // it idling.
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
            // Fresh spawn on the right: x is 300–310, or 780–850 on a 50% roll, with y 60–80. On
            // the left, x is 150–250 with y 80–100, and half the time it is mirrored (x 200
            // becomes -200).
            if (!isLeft) {
                position = new Vector3(Random.Range(300.0f, 310.0f), Random.Range(60.0f, 80.0f), 0.0f);
                if (Random.Range(0, 100)<50) {
                    position.x = Random.Range(780.0f, 850.0f);
                }
            } else {
                position = new Vector3(Random.Range(150.0f, 250.0f),Random.Range(80.0f,100.0f),0.0f);
                if (Random.Range(0, 100) < 50) {
                    position.x *= -1.0f;
                }
            }
        } else {
            if (!isLeft) {
                position = new Vector3(Random.Range(365.0f, 675.0f), Random.Range(-30.0f, 60.0f) ,0.0f);
            } else {
                position = new Vector3(Random.Range(-85.0f, 85.0f) ,Random.Range(-123.0f, 59.0f), 0.0f);
            }
            // Loaded characters skip the CREATE step and go straight to waiting for a new target.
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
            // UpdateNormalMove moves newPosition by walking speed, then movePower is added on top.
            // movePower stays zero in normal movement, so only the walk applies.
            UpdateNormalMove();
            newPosition += movePower * Time.deltaTime;
            transform.position = newPosition;
            swingTime += Time.deltaTime;

        } else {
            if (moveState != CharaData.MOVE_STATE.GO_OUT) {
                // In the kare state, GakiCommon owns per-frame movement until the character is
                // tapped.
                gakiCommonScript.SetKareMoveUpdate();
            }
        }

        /*
         * タップ ガキ処理
         */
        if (moveState==CharaData.MOVE_STATE.GO_OUT) {
            // Gravity of 800 per second squared works against the tap's 600–650 upward speed, so
            // the peak comes after about 0.75–0.81 s.
            movePower.y -= 800.0f*Time.deltaTime;
            transform.rotation = Quaternion.Euler(0, 0, Mathf.Sin(swingTime * 30.0f) * 20.0f);

            newPosition += movePower * Time.deltaTime;
            transform.position = newPosition;
            swingTime += Time.deltaTime;

            // The character is destroyed once it is outside the dead-point box on any axis.
            if (newPosition.y>CharaData.deadPointMax.y || newPosition.y < CharaData.deadPointMin.y ||
                newPosition.x < CharaData.deadPointMin.x || newPosition.x>CharaData.deadPointMax.x) {
                Destroy(gameObject);
            }

        } else {
            if (!isKare) {
                // This is checked only while not going out and not yet kare. movePower and
                // rotation are cleared so GakiCommon starts from rest and upright.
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

    /// <summary>
    /// Changes only newPosition, rotation and the state. Update adds movePower and writes the
    /// position back.
    /// </summary>
    private void UpdateNormalMove() {
        switch (moveState) {
            case CharaData.MOVE_STATE.CREATE:
                GetComponent<SetCharaScale>().enabled = false;

                // CREATE lasts one frame: it picks a speed of 80–100 and faces toward the first
                // target.
                moveState = CharaData.MOVE_STATE.MOVE;
                moveSpeed = Random.Range(80.0f, 100.0f);

                GetComponent<SetCharaScale>().enabled = true;

                SetTextureDirec(movePoint.x - newPosition.x);

                break;

            case CharaData.MOVE_STATE.SET_MOVE_POINT:
                // The 10% chance is rolled every frame, so about ten frames pass on average and
                // the real wait depends on frame rate.
                if (Random.Range(0.0f,100.0f)<10.0f) {
                    movePoint = charaDataScript.GetMovePoint(isLeft) + 
                    new Vector3(Random.Range(-20.0f,20.0f),Random.Range(-20.0f,20.0f), 0);
                    moveSpeed = Random.Range(80.0f,100.0f);
                    moveState = CharaData.MOVE_STATE.MOVE;

                    SetTextureDirec(movePoint.x - newPosition.x);
                }
                break;
            case CharaData.MOVE_STATE.MOVE:
                moveDirec = movePoint - newPosition;
                // y is zeroed, so this phase moves horizontally only, at moveSpeed per second.
                moveDirec.y = 0.0f;
                moveDirec.Normalize();
                newPosition += moveDirec * moveSpeed * Time.deltaTime;
                transform.rotation = Quaternion.Euler(0, 0, Mathf.Sin(swingTime * 30.0f) * 10.0f);

                // Left-side targets are capped at x 80. The cap is applied after this frame's
                // step, so it takes effect from the next frame.
                if (movePoint.x>80.0f) {
                    if (isLeft) {
                        movePoint.x = 80.0f;
                    }
                }

                // Within 5 units horizontally, it switches to the vertical step and stands
                // upright.
                if (Mathf.Abs(movePoint.x - newPosition.x) < 5.0f) {
                    moveState = CharaData.MOVE_STATE.ACTION_A;
                    transform.rotation = Quaternion.identity;
                }
                break;

            case CharaData.MOVE_STATE.ACTION_A:
                moveDirec = (movePoint-newPosition);
                // x is zeroed, so this phase closes only the vertical gap to the target.
                moveDirec.x = 0.0f;
                moveDirec.Normalize();
                newPosition += moveDirec * moveSpeed * Time.deltaTime;
                transform.rotation = Quaternion.Euler(0, 0, Mathf.Sin(swingTime*30.0f)*10.0f);

                if (Mathf.Abs(movePoint.y - newPosition.y) < 5.0f) {
                    moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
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

                charaCreateManagerScript.AddTapNum(myId);

                GameObject.Find("GoodsCreateManager").GetComponent<GoodsCreateManager>().CreateJudge(transform.position);

                moveState = CharaData.MOVE_STATE.GO_OUT;
                // Only y is set. movePower.x is never given a non-zero value in this class, so the
                // flight is straight up and then down.
                movePower.y = Random.Range(600.0f, 650.0f);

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

                transform.rotation = Quaternion.identity;

                gakiCommonScript.TapCommon(isLeft);

                // moveDirec holds the last walk or step direction, so the facing during flight
                // follows the last movement.
                SetTextureDirec(moveDirec.x);
                GetComponent<SetCharaScale>().enabled = false;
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
        // Position and state are not saved, which is why loaded instances get a random placement.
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
        if (gakiCommonScript==null) {
            gakiCommonScript = GetComponent<GakiCommon>();
        }
        isKare = true;
        gakiCommonScript.InitKareMove();
        GetComponent<SpriteRenderer>().sprite = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>().GetKareSprite(myId);
    }
}
