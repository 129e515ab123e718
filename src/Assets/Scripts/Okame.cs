/*
 * Drives one character sprite through a small state machine every frame: a spawn hop that lands
 * back at its starting height, random pauses, walks to points from CharaData, a two-second bobbing
 * action, and a tap reaction that hops, then speeds off-screen and destroys the object past
 * CharaData's dead bounds. Update copies the transform into newPosition, lets the current state
 * shift it, adds movePower times frame time and writes it back. Once the end timer passes
 * kareChangeTime the character turns kare and GakiCommon takes over its motion. SetScreenPoint and
 * SetIsLoad must be called before SetInit, which must place the object before Start runs.
 */
using UnityEngine;

/// <summary>
/// movePower is a velocity added in Update in every active state, while moveDirec times moveSpeed
/// is each state's own motion; startPower lets GO_OUT tell its hop phase from its flight phase, and
/// moveState is left at the enum's default on a fresh spawn.
/// </summary>
public class Okame : MonoBehaviour
{

    // ガキの移動状態管理
    CharaData.MOVE_STATE moveState;

    // ガキの移動量
    Vector3 moveDirec = Vector3.zero;

   // ガキの瞬間的な移動量
    Vector3 movePower = Vector3.zero;

   //　ガキの瞬間的な移動量（初期値）
    Vector3 startPower = Vector3.zero;

   // ガキの移動先地点
    Vector3 movePoint = Vector3.zero;

    // ガキの移動速度
    float moveSpeed;

    // ガキの床の場所
    float floorPositionY;

    // ガキのポジション
    Vector3 newPosition = Vector3.zero;    // NewPosition

    // ガキの時間
    float swingTime;

    // コインオブジェクト
    public GameObject coinObj;

    // キャラデータ参照
    CharaData charaDataScript;

    // 自分のID
    int myId;
    
    // ガキの出現方向
    bool isLeft;

    // ガキ共通処理参照
    GakiCommon gakiCommonScript;

    // 枯れ状態かどうか
    bool isKare;

    // 経過時間管理参照
    ExecManager execManagerScript;

    // キャラ生成管理参照
    CharaCreateManager charaCreateManagerScript;

    // アクション時の動きの向き
    bool randomMove;

    // アクション経過時間
    float moveTime;

    // 出現する画面側を設定
    public void SetScreenPoint(bool setState)
    {
        // Read by SetInit, Start, target picking and Save, so it must be set before SetInit.
        isLeft = setState;
    }

    // ロード中かどうか
    bool isLoad;

    // ロードIDを設定
    public void SetIsLoad()
    {
        // Makes SetInit pick a random resting spot in SET_MOVE_POINT and makes Start skip the
        // spawn hop.
        isLoad = true;
    }

    // 初期化処理
    void Start()
    {
        // Each reference is found by scene object name, so every named object must exist when
        // Start runs.
        gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();

        charaDataScript = GameObject.Find("CharaData").GetComponent<CharaData>();

        execManagerScript = GameObject.Find("ExecManager").GetComponent<ExecManager>();

        charaCreateManagerScript = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>();

        // A loaded character is already resting, so no hop is prepared and movePower stays zero.
        if (!isLoad)
        {
            // The spawn target is this side's create point with up to 20 units of jitter on x and
            // y.
            movePoint = charaDataScript.GetCreatePoint(isLeft) + new Vector3(Random.Range(-20.0f, 20.0f), Random.Range(-20.0f, 20.0f), 0.0f);
            // The floor is the spawn height, so the CREATE hop lands back at the y it started
            // from.
            floorPositionY = transform.position.y;

            // 初期値設定
            movePower = new Vector3(Random.Range(80.0f, 100.0f), Random.Range(250.0f, 300.0f), 0.0f);
            // The horizontal launch speed is pointed toward the target; a target at x 200 seen
            // from x 250 gives an x speed of -80 to -100.
            if (movePoint.x - transform.position.x < 0.0f)
            {
                movePower.x *= -1.0f;
            }

            startPower = movePower;

            SwitchTextureAccordingToMoveDirection(movePower.x);
        }
    }

    // idに応じた初期化
    public void SetInit(int setId)
    {
        // Cached here so Update's kare branch, OnMouseOver and OnIsKare can use it once SetInit
        // has run.
        gakiCommonScript = GetComponent<GakiCommon>();
        myId = setId;
        // The normal sprite is looked up by the same id that later selects the kare sprite, tap
        // count and coin count.
        GetComponent<SpriteRenderer>().sprite = GameObject.Find("ZukanManager").GetComponent<ZukanManager>().GetSprite(setId);

        Vector3 initPos = Vector3.zero;
        if (!isLoad)
        {
            // A new right-side character appears at x 300-310 or, half the time, 780-850, with y
            // 60-80.
            if (!isLeft)
            {
                initPos = new Vector3(Random.Range(300.0f, 310.0f), Random.Range(60.0f, 80.0f), 0.0f);
                if (Random.Range(0, 100) < 50)
                {
                    initPos.x = Random.Range(780.0f, 850.0f);
                }
            }
            else
            {
                // A new left-side character appears at x 150-250 or, on a coin flip, at -250 to
                // -150, with y 80-100.
                initPos = new Vector3(Random.Range(150.0f, 250.0f), Random.Range(80.0f, 100.0f), 0.0f);
                if (Random.Range(0, 100) < 50)
                {
                    initPos.x *= -1.0f;
                }
            }
        }
        else
        {
            // A loaded character is placed at a random point in its side's box and waits for a
            // target, because Save stores no position or state.
            if (!isLeft)
            {
                initPos = new Vector3(Random.Range(365.0f, 675.0f), Random.Range(-30.0f, 60.0f), 0.0f);
            }
            else
            {
                initPos = new Vector3(Random.Range(-85.0f, 85.0f), Random.Range(-123.0f, 59.0f), 0.0f);
            }
            moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
        }
        // Start reads this position for the floor height and launch direction, so SetInit must run
        // before Start.
        transform.position = initPos;
    }
      
    // 更新処理
    void Update()
    {
        // NewPosition更新
        newPosition = transform.position;

        // ガキが何もされていない時の動き更新
        if (!isKare && moveState != CharaData.MOVE_STATE.GO_OUT)
        {
            // Normal motion runs only while not kare and not tapped; the state step moves
            // newPosition and movePower adds on top, and it is non-zero only during the spawn hop.
            UpdateNormalMove();

            newPosition += movePower * Time.deltaTime;
            transform.position = newPosition;

            swingTime += Time.deltaTime;
        }
        else if(moveState != CharaData.MOVE_STATE.GO_OUT)
        {
            // An untapped kare character is moved by GakiCommon instead.
            gakiCommonScript.SetKareMoveUpdate();
        }

        // ガキがタップされた時の動き更新
        if (moveState == CharaData.MOVE_STATE.GO_OUT)
        {
            // 移動ベクトルが上向きならちょっと飛んでから落ちる
            if (startPower.y > 0.0f)
            {
                // Hop phase after a tap: gravity of 600 per second squared slows the launch, so a
                // 225 upward speed rises for about 0.375 s before falling.
                movePower.y -= 600.0f * Time.deltaTime;
                if (newPosition.y < floorPositionY)
                {
                    // Falling below the tap height zeroes both vectors, so startPower.y is no
                    // longer positive and later frames take the flight branch.
                    movePower = Vector3.zero;
                    startPower = Vector3.zero;
                }
            }
            else
            {
                // Flight phase: speed grows 10% per frame, so it depends on frame rate; from 150
                // it passes about 2600 after 30 frames and quickly leaves the dead bounds.
                GetComponent<SetCharaScale>().enabled = true;

                newPosition += moveDirec * moveSpeed * Time.deltaTime;
                moveSpeed *= 1.1f;
                transform.rotation = Quaternion.Euler(0.0f, 0.0f, Mathf.Sin(20.0f * swingTime) * 15.0f);
            }

            newPosition += movePower * Time.deltaTime;
            transform.position = newPosition;
            swingTime += Time.deltaTime;

            // Leaving CharaData's dead rectangle on any side destroys the object; this check runs
            // only in GO_OUT.
            if (newPosition.y > CharaData.deadPointMax.y || newPosition.y < CharaData.deadPointMin.y || newPosition.x < CharaData.deadPointMin.x || newPosition.x > CharaData.deadPointMax.x)
            {
                Destroy(gameObject);
            }
        }
        else if (!isKare && execManagerScript.GetElapseSecFromEnd() >= CharaCreateManager.kareChangeTime)
        {
            // Checked only while not kare and not tapped: it stops all motion, resets the tilt,
            // hands motion to GakiCommon and swaps in the kare sprite.
            movePower = Vector3.zero;
            transform.rotation = Quaternion.identity;
            isKare = true;
            gakiCommonScript.InitKareMove();
            GetComponent<SpriteRenderer>().sprite = charaCreateManagerScript.GetKareSprite(myId);
        }
    }

    // 通常時に動いてる時のガキの動き管理
    void UpdateNormalMove()
    {
        switch (moveState)
        {
            case CharaData.MOVE_STATE.CREATE:
                // SetCharaScale stays off during the hop and is turned back on at landing.
                GetComponent<SetCharaScale>().enabled = false;

                // With gravity 500 per second squared, a 250 launch peaks after 0.5 s and lands
                // about 1 s after launch, drifting 80-100 units sideways per second.
                movePower.y -= 500.0f * Time.deltaTime;
                if (newPosition.y < floorPositionY)
                {
                    // Landing snaps to the floor, clears the hop velocity and starts the walk to
                    // the target chosen in Start.
                    newPosition.y = floorPositionY;
                    movePower = Vector3.zero;
                    moveState = CharaData.MOVE_STATE.MOVE;
                    moveSpeed = Random.Range(100.0f, 130.0f);
                    GetComponent<SetCharaScale>().enabled = true;
                    SwitchTextureAccordingToMoveDirection(movePoint.x - newPosition.x);
                }

                break;

            case CharaData.MOVE_STATE.SET_MOVE_POINT:
                // About a 2% chance per frame, so the length of the pause depends on frame rate.
                if(Random.Range(0.0f,100.0f) < 2.0f)
                {
                    // The new target comes from CharaData for this side, with up to 20 units of
                    // jitter.
                    movePoint = charaDataScript.GetMovePoint(isLeft) + new Vector3(Random.Range(-20.0f, 20.0f), Random.Range(-20.0f, 20.0f), 0.0f);
                    moveSpeed = Random.Range(100.0f, 130.0f);
                    moveState = CharaData.MOVE_STATE.MOVE;
                    SwitchTextureAccordingToMoveDirection(movePoint.x - newPosition.x);
                }
                break;
            case CharaData.MOVE_STATE.MOVE:
                // Re-aimed at the target every frame and normalized, so the walk keeps a steady
                // 100-130 units per second.
                moveDirec = movePoint - newPosition;
                moveDirec.Normalize();

                newPosition += moveDirec * moveSpeed * Time.deltaTime;
                transform.rotation = Quaternion.Euler(0.0f, 0.0f, Mathf.Sin(20.0f * swingTime) * 6.0f);

                // Arriving within 5 units starts ACTION_A with a random mirror flag, a slower
                // 50-80 speed and a reset timer.
                if (Vector3.Distance(newPosition, movePoint) < 5.0f)
                {
                    moveState = CharaData.MOVE_STATE.ACTION_A;
                    transform.rotation = Quaternion.identity;
                    randomMove = false;
                    if (Random.Range(0.0f, 100.0f) < 50.0f)
                    {
                        randomMove = true;
                    }
                    moveSpeed = Random.Range(50.0f, 80.0f);
                    moveTime = 0.0f;
                }
                break;

            case CharaData.MOVE_STATE.ACTION_A:
                transform.rotation = Quaternion.Euler(0.0f, 0.0f, Mathf.Sin(20.0f * swingTime) * 5.0f);
                // The action lasts 2 s and moveTimeRate maps it to 0-1; for example moveTime 1.2 s
                // gives 0.6, which is a downward phase.
                float moveTimeRate = moveTime / 2.0f;
                // After 2 s the character stands still, with about a 2% chance per frame of going
                // back to SET_MOVE_POINT.
                if (moveTime > 2.0f)
                {
                    transform.rotation = Quaternion.identity;
                    moveSpeed = 0.0f;
                    moveDirec = Vector3.zero;
                    if (Random.Range(0.0f, 100.0f) < 2.0f)
                    {
                        moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
                    }
                }
                else if (!randomMove)
                {
                    // Rates below 0.3 or above 0.9 move up, 0.5 to 0.8 move down (exactly 0.7
                    // excepted), and the rest stand still; the vector is not normalized, so at
                    // speed 50-80 it moves about 10-17 units per second.
                    if (moveTimeRate < 0.3f || moveTimeRate > 0.9f)
                    {
                        moveDirec = new Vector3(0.07f, 0.2f);
                    }
                    else if ((moveTimeRate > 0.5f && moveTimeRate < 0.7f) || (moveTimeRate > 0.7f && moveTimeRate < 0.8f))
                    {
                        moveDirec = new Vector3(-0.07f, -0.2f);
                    }
                    else
                    {
                        // The still phase re-rolls the mirror flag and speed on every frame it
                        // lasts, so the down phase uses whichever roll came last.
                        moveDirec = Vector3.zero;
                        transform.rotation = Quaternion.identity;
                        randomMove = false;
                        if (Random.Range(0.0f, 100.0f) < 50.0f)
                        {
                            randomMove = true;
                        }
                        moveSpeed = Random.Range(50.0f, 80.0f);
                    }
                }
                else
                {
                    // Mirrored flag: the same phases as above with the x component negated.
                    if (moveTimeRate < 0.3f || moveTimeRate > 0.9f)
                    {
                        moveDirec = new Vector3(-0.07f, 0.2f);
                    }
                    else if ((moveTimeRate > 0.5f && moveTimeRate < 0.7f) || (moveTimeRate > 0.7f && moveTimeRate < 0.8f))
                    {
                        moveDirec = new Vector3(0.07f, -0.2f);
                    }
                    else
                    {
                        moveDirec = Vector3.zero;
                        transform.rotation = Quaternion.identity;
                        randomMove = false;
                        if (Random.Range(0.0f, 100.0f) < 50.0f)
                        {
                            randomMove = true;
                        }
                        moveSpeed = Random.Range(50.0f, 80.0f);
                    }
                }

                // The timer advances after the phase is chosen, so the first action frame uses
                // rate 0.
                moveTime += Time.deltaTime;

                newPosition += moveDirec * moveSpeed * Time.deltaTime;
                break;
        }
    }

    // ゲームマネージャー参照
    GameManager gameManagerScript;


    /// <summary>
    /// Runs each frame the pointer is over the collider; a held left button outside the title
    /// screen taps the character once, since GO_OUT then blocks repeats.
    /// </summary>
    private void OnMouseOver()
    {
        if (gameManagerScript.GetGameState() == GameManager.GAME_STATE.TITLE)
        {
            return;
        }

        if (Input.GetMouseButton(0) && moveState != CharaData.MOVE_STATE.GO_OUT)
        {
            if (!isKare)
            {
                GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_TAP);
            }
            else
            {
                GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_BAD);
            }

            // 図鑑に未登録なら登録して通知
            ZukanManager zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
            // The first tap of this id records it in ZukanManager and shows a notice and a new
            // mark.
            if (!zukanManagerScript.IsGet(myId))
            {
                zukanManagerScript.SetIsGet(myId);
                ZukanDetailManager zukanDetailManagerScript = GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>();
                zukanDetailManagerScript.CreateNoticeObj(false);
                zukanDetailManagerScript.SetIsCreateNewMark(myId);
            }

            // The tap count and the goods roll happen on every tap, kare or not.
            charaCreateManagerScript.AddTapNum(myId);
            GameObject.Find("GoodsCreateManager").GetComponent<GoodsCreateManager>().CreateJudge(transform.position);
            moveState = CharaData.MOVE_STATE.GO_OUT;
            // Each flight component is capped at 0.4 but can go as low as -1, and the vector is
            // not normalized; flight speed starts at 150-200.
            moveDirec = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0.0f);
            moveDirec.x = Mathf.Min(moveDirec.x, 0.4f);
            moveDirec.y = Mathf.Min(moveDirec.y, 0.4f);
            moveSpeed = Random.Range(150.0f, 200.0f);

            // A kare character drops one coin marked by SetKareCoin; otherwise GetCreateCoinNum
            // gives the count, read again on each loop pass.
            if (isKare)
            {
                GameObject setKareCoin = Instantiate(coinObj, transform.position, Quaternion.identity);
                setKareCoin.GetComponent<Coin>().SetKareCoin();
            }
            else
            {
                for (int i = 0; i < charaCreateManagerScript.GetCreateCoinNum(myId); i++)
                {
                    Instantiate(coinObj, transform.position, Quaternion.identity);
                }
            }

            // 初期値設定
            movePower = new Vector3(Random.Range(80.0f, 100.0f), Random.Range(200.0f, 250.0f), 0.0f);
            // The hop's x speed points opposite to the flight direction's x sign.
            if (moveDirec.x > 0.0f)
            {
                movePower.x *= -1.0f;
            }

            // A positive startPower.y makes Update's GO_OUT branch run the hop phase first.
            startPower = movePower;
            // The hop ends once the character falls back below the height at which it was tapped.
            floorPositionY = newPosition.y;
            transform.rotation = Quaternion.identity;
            gakiCommonScript.TapCommon(isLeft);

            SwitchTextureAccordingToMoveDirection(moveDirec.x);

            // Scaling stays off during the hop, and Update's flight branch turns it back on.
            GetComponent<SetCharaScale>().enabled = false;
        }
    }

    // 進行方向に応じて画像を反転させる処理
    void SwitchTextureAccordingToMoveDirection(float DirecX)
    {
        // A negative x passes 1 to SetTextureDirec; zero or positive passes -1.
        if (DirecX < 0.0f)
        {
            GetComponent<SetCharaScale>().SetTextureDirec(1.0f);
        }
        else
        {
            GetComponent<SetCharaScale>().SetTextureDirec(-1.0f);
        }
    }

   //  セーブ処理
    public void Save(int saveIndex)
    {
        // Keys are the field name plus the index; position, state and motion are not stored, which
        // is why the load path in SetInit picks a random resting spot.
        if (isLeft)
        {
            PlayerPrefs.SetInt("isLeft" + saveIndex.ToString(), 1);
        }
        else
        {
            PlayerPrefs.SetInt("isLeft" + saveIndex.ToString(), 0);
        }

        if(isKare)
        {
            PlayerPrefs.SetInt("isKare" + saveIndex.ToString(), 1);
        }
        else
        {
            PlayerPrefs.SetInt("isKare" + saveIndex.ToString(), 0);
        }

        PlayerPrefs.SetInt("myId" + saveIndex.ToString(), myId);
    }

    // ロード終わり
    public void OnIsKare()
    {
        // OnIsKare can run before SetInit has cached GakiCommon, so it is fetched here if missing;
        // myId must already be set to get the right kare sprite.
        if (gakiCommonScript == null)
        {
            gakiCommonScript = GetComponent<GakiCommon>();
        }
        isKare = true;
        gakiCommonScript.InitKareMove();
        GetComponent<SpriteRenderer>().sprite = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>().GetKareSprite(myId);
    }
}
