/*
 * Drives one spawned character through placement, wandering, its tap reaction and the later switch
 * to a Kare state. CharaCreateManager sends SetScreenPoint, optionally SetIsLoad, and then SetInit
 * right after instantiation, so these run before Start. Update runs a state machine in which MOVE
 * hops horizontally toward movePoint, ACTION_A then closes the vertical gap, and ACTION_B plays a
 * two-second drift before a new point is picked. After kareChangeTime has elapsed, the character
 * swaps to its Kare sprite and GakiCommon takes over its movement. A tap sets GO_OUT, spawns coins
 * and flings the object off until it fades or leaves the bounds and is destroyed.
 */
using UnityEngine;
using System;

public class Warashi : MonoBehaviour {
    private Vector3 moveDirec = Vector3.zero;
    /// <summary>
    /// Velocity in units per second, added to the position every frame after the state logic; in
    /// MOVE its y component produces the hop.
    /// </summary>
    private Vector3 movePower = Vector3.zero;
    private Vector3 startPower = Vector3.zero;//生成されたときの初速度
    private Vector3 movePoint = Vector3.zero;//向かっている座標

    private CharaData.MOVE_STATE moveState;//動く状態
    private float moveSpeed;//動く速さ
    /// <summary>
    /// In MOVE, any frame that falls below this height is snapped back to it and relaunched upward
    /// at 100.
    /// </summary>
    private float floorPositionY;//地面の位置（されたキャラが移動する時にジャンプするために用意）
    /// <summary>
    /// Feeds the sway angle; Sin(30 * swingTime) * 10 swings ±10 degrees with a period of about
    /// 0.21 seconds.
    /// </summary>
    private float swingTime;//ゆらゆらの時間用
    private float moveswingTime;//ゆらゆら回転から復帰するまでの時間用
    public GameObject coinObj;

    private CharaData charaDataScript;
    private int myId;//自分のID
    private bool isLeft;//自分のいるところが左画面ならtrue
    private GakiCommon gakiCommonScript;
    private bool isKare;

    private ExecManager execManagerScript;
    private CharaCreateManager charaCreateManagerScript;

    /// <summary>
    /// Chooses which of the two mirrored drift patterns ACTION_B uses.
    /// </summary>
    private bool randomMove;//枝

    /// <summary>
    /// Seconds spent in ACTION_B; the drift pattern lasts 2 seconds.
    /// </summary>
    private float moveTime;//一か所のループがどのくらいかかるか

    /// <summary>
    /// Must be set before SetInit and Start run, since both branch on it.
    /// </summary>
    private bool isLoad;

    private Vector3 newPosition = Vector3.zero;

    private GameManager gameManagerScript;

    /// <summary>
    /// Set by a tap; when alpha drops below zero it turns false, which triggers destruction in
    /// Update.
    /// </summary>
    private bool isFadingOut;

    /// <summary>
    /// Degrees turned so far in GO_OUT; at 10 per frame, a full turn takes 36 frames before
    /// rotation is reset.
    /// </summary>
    private float rotationCount;

    private SpriteRenderer spriteRenderer;

    public void SetIsLoad() {
        isLoad = true;
    }

    // Use this for initialization
    void Start () {
        gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();
        charaDataScript = GameObject.Find("CharaData").GetComponent<CharaData>();
        execManagerScript = GameObject.Find("ExecManager").GetComponent<ExecManager>();
        charaCreateManagerScript = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>();

        // A fresh spawn records its starting height as the floor and heads for the create point
        // with ±20 jitter; a loaded one keeps its position and picks a target in SET_MOVE_POINT.
        if (!isLoad) {
            floorPositionY = transform.position.y;

            movePoint = charaDataScript.GetCreatePoint(isLeft) + new Vector3(UnityEngine.Random.Range(-20.0f, 20.0f), UnityEngine.Random.Range(-20.0f, 20.0f));

            movePower = Vector3.zero;

            //テクスチャの向きをセット(動してる向きとは逆で)	
            SetTextureDirec(movePower.x);
        }
    }
    public void SetScreenPoint(bool setState) {
        isLeft = setState;
    }
    /// <summary>
    /// Placement for a fresh spawn: right side x 300–310, or 780–850 half the time, with y 60–80;
    /// left side x 150–250, mirrored to negative x half the time, with y 80–100. Loaded objects use
    /// the wider ranges below.
    /// </summary>
    public void SetInit(int setId) {
        gakiCommonScript = GetComponent<GakiCommon>();

        spriteRenderer = GetComponent<SpriteRenderer>();//色変えよう（退場演出の時に使おう）

        myId = setId;
        GetComponent<SpriteRenderer>().sprite = GameObject.Find("ZukanManager").GetComponent<ZukanManager>().GetSprite(setId);
        Vector3 createPos = Vector3.zero;
        if (!isLoad) {
            if (!isLeft) {//右画面
                createPos = new Vector3(UnityEngine.Random.Range(300.0f, 310.0f), UnityEngine.Random.Range(60.0f, 80.0f));
                if (UnityEngine.Random.Range(0, 100) < 50) {
                    createPos.x = UnityEngine.Random.Range(780.0f, 850.0f);//1024 -  200(0.8の縮小率) / 2で取得
                }
            } else {//左画面

                createPos = new Vector3(UnityEngine.Random.Range(150.0f, 250.0f), UnityEngine.Random.Range(80.0f, 100.0f));
                if (UnityEngine.Random.Range(0, 100) < 50) {
                    createPos.x *= -1.0f;
                }
            }
        } else {
            if (!isLeft) {//右画面
                createPos = new Vector3(UnityEngine.Random.Range(365.0f, 675.0f), UnityEngine.Random.Range(-30.0f, 60.0f), 0);
            } else {//左画面
                createPos = new Vector3(UnityEngine.Random.Range(-85.0f, 85.0f), UnityEngine.Random.Range(-123.0f, 59.0f), 0);
            }
            moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;//ロードの時は一回CREATE状態をはさまない（床を変えたりしない）
        }
        transform.position = createPos;
    }
	
	// Update is called once per frame
	void Update () {
        newPosition = transform.position;
        // A Kare object never uses the normal movement and defers to GakiCommon each frame until
        // it is tapped.
        if (!isKare && moveState != CharaData.MOVE_STATE.GO_OUT) {//からっけつは動かない
            UpdateNormalMove();
            newPosition = newPosition + movePower * Time.deltaTime;
            transform.position = newPosition;
            //ゆれ用の時間
            swingTime += Time.deltaTime;
        } else {
            if (moveState != CharaData.MOVE_STATE.GO_OUT) {
                gakiCommonScript.SetKareMoveUpdate();
            }
        }
        if(moveState == CharaData.MOVE_STATE.GO_OUT) {//退場中
            // Vertical speed starts between -350 and -300 and gains 400 per second, so it changes
            // sign in under a second.
            movePower.y += 400.0f * Time.deltaTime;//徐々に加速して降下に見せかける
            newPosition = newPosition + movePower * Time.deltaTime;
            if(rotationCount < 360) {
                if(movePower.x > 0) {//右にとぶなら
                    transform.Rotate(0.0f, 0.0f, -10.0f);
                } else {
                    transform.Rotate(0.0f, 0.0f, 10.0f);
                }
                rotationCount += 10.0f;
            } else {
                transform.rotation = Quaternion.identity;
            }
            if (isFadingOut) {
                Color newColor = spriteRenderer.color;
                newColor.a -= 0.7f * Time.deltaTime;
                if(newColor.a < 0) {
                    isFadingOut = false;
                }
                spriteRenderer.color = newColor;
            }

            transform.position = newPosition;

            //ゆれ用の時間
            moveswingTime += Time.deltaTime;
            swingTime += Time.deltaTime;
            //消すかどうか
            if (newPosition.y > CharaData.deadPointMax.y || newPosition.y < CharaData.deadPointMin.y || newPosition.x < CharaData.deadPointMin.x || newPosition.x > CharaData.deadPointMax.x || !isFadingOut) {
                Destroy(gameObject);
            }

        } else if (!isKare) {
            // Checked each frame only while the object is not Kare; the switch happens once, stops
            // motion and loads the sprite from CharaCreateManager by id.
            if(execManagerScript.GetElapseSecFromEnd() >= CharaCreateManager.kareChangeTime) {
                movePower = Vector3.zero;
                transform.rotation = Quaternion.identity;
                isKare = true;
                gakiCommonScript.InitKareMove();
                GetComponent<SpriteRenderer>().sprite = charaCreateManagerScript.GetKareSprite(myId);
            }
        }
    }

    /// <summary>
    /// 通常時の動き
    /// </summary>
    private void UpdateNormalMove() {
        switch (moveState) {
            // Leaves CREATE on the first frame, heading for the movePoint chosen in Start.
            case CharaData.MOVE_STATE.CREATE://生成されたときの移動
                GetComponent<SetCharaScale>().enabled = false;
                moveState = CharaData.MOVE_STATE.MOVE;
                moveSpeed = UnityEngine.Random.Range(80.0f, 100.0f);

                GetComponent<SetCharaScale>().enabled = true;//生成されたら左右の位置調整しだす（ほかの時はまだ右か左でわからない）
                SetTextureDirec(movePoint.x - newPosition.x);
                break;
            case CharaData.MOVE_STATE.SET_MOVE_POINT://次の移動場所を探す状態
                // There is a 1% chance each frame, so at 60 fps the wait averages about 100
                // frames, or 1.7 seconds.
                if (UnityEngine.Random.Range(0.0f, 100.0f) < 1.0f) {
                    movePoint = charaDataScript.GetMovePoint(isLeft) + new Vector3(UnityEngine.Random.Range(-20.0f, 20.0f), UnityEngine.Random.Range(-20.0f, 20.0f));

                    moveSpeed = UnityEngine.Random.Range(80.0f, 100.0f);

                    //移動とかに移譲する
                    moveState = CharaData.MOVE_STATE.MOVE;
                    floorPositionY = transform.position.y;//現在のY座標を地面とする
                    // Starting at 100 and losing 400 per second, the hop rises for 0.25 seconds to
                    // about 12.5 units, then lands after roughly 0.5 seconds and relaunches.
                    movePower.y = 100.0f;//通常移動の最高点

                    //テクスチャの向きをセット(動してる向きとは逆で)	
                    SetTextureDirec(movePoint.x - newPosition.x);

                    GetComponent<SetCharaScale>().Update();//向きによって比例が変わるので、大きさをもし変えても懲りずに行くようにここで更新する
                    GetComponent<SetCharaScale>().enabled = false;
                }
                break;
            case CharaData.MOVE_STATE.MOVE://移動状態
                movePower.y -= 400.0f * Time.deltaTime;
                if (floorPositionY > newPosition.y) {//地面より下なら地面座標に固定してまたジャンプさせる
                    newPosition.y = floorPositionY;
                    movePower.y = 100.0f;
                }

                //方向を動かす
                moveDirec = movePoint - newPosition;
                // Only the horizontal gap is closed here; ACTION_A handles the vertical gap
                // afterwards.
                moveDirec.y = 0;
                moveDirec.Normalize();

                newPosition = newPosition + moveDirec * moveSpeed * Time.deltaTime;

                //ゆらゆらさせる
                transform.rotation =
                    Quaternion.Euler(0.0f, 0.0f, Mathf.Sin(30 * swingTime) * 10.0f);

                // On the left side, the target x is clamped to 80.
                if (movePoint.x > 80.0f && isLeft) {
                    movePoint.x = 80.0f;//左画面ならここを超えない
                }

                //近づいてきたら移動完了
                if (Mathf.Abs(movePoint.x - newPosition.x) < 5.0f) {
                    // Arrival is judged within 5 units horizontally, and the hop velocity is
                    // cleared so ACTION_A moves without bouncing.
                    moveState = CharaData.MOVE_STATE.ACTION_A;
                    transform.rotation = Quaternion.identity;//もとに戻す
                    GetComponent<SetCharaScale>().enabled = true;
                    movePower = Vector3.zero;
                }
                break;

            case CharaData.MOVE_STATE.ACTION_A://移動して見た目そのままの状態、ここで一回目の抽選
                //方向を動かす
                moveDirec = movePoint - newPosition;
                // Moves only vertically toward movePoint.y at the speed picked for MOVE, then
                // either picks a new target or starts ACTION_B, with even odds.
                moveDirec.x = 0;
                moveDirec.Normalize();

                newPosition = newPosition + moveDirec * moveSpeed * Time.deltaTime;

                //ゆらゆらさせる
                transform.rotation =
                    Quaternion.Euler(0.0f, 0.0f, Mathf.Sin(30 * swingTime) * 10.0f);

                //近づいてきたら移動完了
                if (Mathf.Abs(movePoint.y - newPosition.y) < 5.0f) {
                    transform.rotation = Quaternion.identity;
                    if (UnityEngine.Random.Range(0.0f, 100.0f) < 50.0f) {//移動状態に再び移る
                        moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
                    } else {//寝る動作などの動きにうつる
                        moveState = CharaData.MOVE_STATE.ACTION_B;

                        randomMove = false;//一回寝る動作するとき
                        if (UnityEngine.Random.Range(0.0f, 100.0f) < 50.0f) {
                            randomMove = true;//二回寝る動作するとき
                        }

                        moveTime = 0.0f;
                    }
                }
                break;

            case CharaData.MOVE_STATE.ACTION_B://寝る動作状態
                                               //ゆらゆらさせる
                transform.rotation =
                    Quaternion.Euler(0.0f, 0.0f, Mathf.Sin(25.0f * swingTime) * 5.0f);

                // moveTimeRate runs from 0 to 1 over the two seconds and selects the drift window.
                float moveTimeRate = moveTime / 2.0f;
                // After 2 seconds the character stays still and, with a 2% chance each frame, goes
                // back to choosing a new target.
                if (moveTime > 2.0f) {
                    transform.rotation = Quaternion.identity;
                    moveSpeed = 0;//終わったら当たったら移動をとめる
                    moveDirec = Vector3.zero;
                    if (UnityEngine.Random.Range(0.0f, 100.0f) < 2.0f) {//移動状態に再びうつる
                        moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
                    }
                } else
          if (randomMove == false) {//1回寝るとき

                    // Rates below 0.3 or above 0.9 drift one way, 0.5–0.8 (except exactly 0.7)
                    // drift back, and the remaining windows pause. Each paused frame rerolls
                    // randomMove and speed, so the pattern can switch partway through. The drift
                    // vector is about 0.21 long, giving roughly 11–21 units per second.
                    if (moveTimeRate < 0.3f || moveTimeRate > 0.9f) {//そのまま移動しないモード（⁀ω⁀）今の方向でのぬらぬらの移動
                        moveDirec = new Vector3(0.07f, 0.2f);
                    } else if (moveTimeRate > 0.5f && moveTimeRate < 0.7f || moveTimeRate > 0.7f && moveTimeRate < 0.8f) {//逆方向への移動
                        moveDirec = new Vector3(-0.07f, -0.2f);
                    } else {//寝てるからそのまま（ω´-`）
                        moveDirec = Vector3.zero;
                        transform.rotation = Quaternion.identity;

                        randomMove = false;//一回寝る動作するとき
                        if (UnityEngine.Random.Range(0.0f, 100.0f) < 50.0f) {
                            randomMove = true;//二回寝る動作するとき
                        }

                        moveSpeed = UnityEngine.Random.Range(50.0f, 80.0f);
                    }
                } else {//2回寝るとき
                    // Mirror image of the single pattern, with the x components flipped.
                    if (moveTimeRate < 0.3f || moveTimeRate > 0.9f) {//そのまま移動しないモード（⁀ω⁀）今の方向でのぬらぬらの移動
                        moveDirec = new Vector3(-0.07f, 0.2f);
                    } else if (moveTimeRate > 0.5f && moveTimeRate < 0.7f || moveTimeRate > 0.7f && moveTimeRate < 0.8f) {//逆方向への移動
                        moveDirec = new Vector3(0.07f, -0.2f);
                    } else {//寝てるからそのまま（ω´-`）
                        moveDirec = Vector3.zero;
                        transform.rotation = Quaternion.identity;

                        randomMove = false;//一回寝る動作するとき
                        if (UnityEngine.Random.Range(0.0f, 100.0f) < 50.0f) {
                            randomMove = true;//二回寝る動作するとき
                        }

                        moveSpeed = UnityEngine.Random.Range(50.0f, 80.0f);
                    }
                }

                moveTime = moveTime + Time.deltaTime;

                newPosition = newPosition + moveDirec * moveSpeed * Time.deltaTime;
                break;
        }
    }

    /// <summary>
    /// Runs every frame the cursor is over the collider; setting GO_OUT makes later frames skip the
    /// block, so a held button counts as one tap.
    /// </summary>
    private void OnMouseOver() {
        if(gameManagerScript.GetGameState() == GameManager.GAME_STATE.TITLE) {
            return;
        }
        if (Input.GetMouseButton(0) && moveState != CharaData.MOVE_STATE.GO_OUT) {
            if (!isKare) {
                GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_TAP);
            } else {
                GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_BAD);
            }
            ZukanManager zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
            // The first tap on an id registers it in ZukanManager and asks ZukanDetailManager for
            // a notice and a new mark.
            if (!zukanManagerScript.IsGet(myId)) {
                zukanManagerScript.SetIsGet(myId);
                ZukanDetailManager zukanDetailManagerScript = GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>();
                zukanDetailManagerScript.CreateNoticeObj(false);
                zukanDetailManagerScript.SetIsCreateNewMark(myId);
            }
            charaCreateManagerScript.AddTapNum(myId);

            GameObject.Find("GoodsCreateManager").GetComponent<GoodsCreateManager>().CreateJudge(transform.position);
            moveState = CharaData.MOVE_STATE.GO_OUT;
            moveSpeed = UnityEngine.Random.Range(10.0f, 50.0f);

            // A Kare character yields one coin marked with SetKareCoin; otherwise the coin count
            // comes from CharaInfo.createCoinNum.
            if (isKare) {
                GameObject newCoin = Instantiate(coinObj, transform.position, Quaternion.identity);
                newCoin.GetComponent<Coin>().SetKareCoin();

            } else {
                for (int i = 0; i < charaCreateManagerScript.GetCreateCoinNum(myId); i++) {//コインを作る
                    Instantiate(coinObj, transform.position, Quaternion.identity);
                }
            }
            transform.rotation = Quaternion.identity;

            gakiCommonScript.TapCommon(isLeft);

            // Horizontal fling of 100–180 units per second in a random direction, with the sprite
            // facing set to match.
            movePower.x = UnityEngine.Random.Range(100.0f, 180.0f);//どんだけ横に吹っ飛ぶか
            if (UnityEngine.Random.Range(0.0f, 100.0f) < 50.0f) {
                movePower.x *= -1.0f;//右に吹っ飛ぶか左に吹っ飛ぶか
            }
            movePower.y = UnityEngine.Random.Range(-350.0f, -300.0f);
            SetTextureDirec(movePower.x);

            isFadingOut = true;
        }
    }
    /// <summary>
    /// 方向から画像の向きを決める（キャラ主観）
    /// </summary>
    private void SetTextureDirec(float DirecX) {
        // Sprites face right by default, so a negative direction sets 1 and zero or positive sets
        // -1.
        if (DirecX < 0) {
            GetComponent<SetCharaScale>().SetTextureDirec(1.0f);
        } else {//普通の絵は右を向いているから右がもとこ
            GetComponent<SetCharaScale>().SetTextureDirec(-1.0f);
        }
    }

    /// <summary>
    /// Writes the three slot keys that CharaCreateManager.Load reads back for this index.
    /// </summary>
    public void Save(int saveIndex) {
        if(isLeft) {
            PlayerPrefs.SetInt("isLeft" + saveIndex.ToString(), 1);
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
    public void OnIsKare() {
        // Load sends this right after SetInit, before Start; the null check fetches GakiCommon in
        // case SetInit did not.
        if(gakiCommonScript == null) {
            gakiCommonScript = GetComponent<GakiCommon>();
        }
        isKare = true;
        gakiCommonScript.SetInitWarashiKare();
        // The manager is looked up here because charaCreateManagerScript is assigned only in
        // Start, which has not run yet during Load.
        GetComponent<SpriteRenderer>().sprite = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>().GetKareSprite(myId);
    }
}
