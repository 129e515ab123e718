/*
 * Drives one character that enters with a bouncing jump, travels to targets along a looping path
 * and then wiggles in place; once withered through isKare, GakiCommon moves it instead. Callers
 * use SetScreenPoint and an optional SetIsLoad before SetInit, and Start then sets the entry jump
 * for fresh spawns. Update and UpdateNormalMove share newPosition and movePower, and Update adds
 * movePower as a velocity each frame. A held left click switches to GO_OUT: coins and goods are
 * produced, the sprite spins once around Y and then flies off, accelerating until it leaves the
 * CharaData dead bounds and is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Putaro : MonoBehaviour
{
    // 移動状態
    CharaData.MOVE_STATE moveState;

    // 移動方向
    Vector3 moveDirec = Vector3.zero;

    // 移動力
    Vector3 movePower = Vector3.zero;
    // 跳ね返りを止める場所
    float boundStopNum;

    // 移動スピード
    float moveSpeed;

    // 最初のジャンプ力
    Vector3 startPower = Vector3.zero;

    // 沈降の座標
    float floorPositionY;

    // 向かう場所
    Vector3 movePoint = Vector3.zero;

    // 移動座標
    Vector3 newPosition = Vector3.zero;

    // 移動時間
    float moveTime;

    // 経過時間
    float swingTime;

    // コイン
    public GameObject coinObj;
    // キャラデータスクリプト
    CharaData charaDataScript;

    // キャラID
    int myId;

    // 右から来たか左から来たか
    bool isLeft;

    // 回転判定
    bool isRotationDirec;

    // 回転数
    float rotationCount;
    // 共通スクリプト
    GakiCommon gakiCommonScript;

    // カレボタン判定
    bool isKare;

    // 実行管理スクリプト
    ExecManager execManagerScript;

    // キャラ生成管理スクリプト
    CharaCreateManager charaCreateManagerScript;

    // ランダム移動
    bool randomMove;

    // ゲームを読み込んだか
    bool isLoad;

    // ゲームマネージャースクリプト
    GameManager gameManagerScript;

    /// <summary>
    /// Must be called before SetInit and Start: SetInit then uses the restore areas, and Start
    /// skips the entry jump.
    /// </summary>
    public void SetIsLoad() {
        isLoad = true;
    }

    // Start is called before the first frame update
    void Start()
    {
        // These managers are cached only here, so the tap handling and withering check rely on
        // Start having run.
        gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();
        charaDataScript = GameObject.Find("CharaData").GetComponent<CharaData>();

        // 実行管理スクリプト取得
        execManagerScript = GameObject.Find("ExecManager").GetComponent<ExecManager>();

        // キャラ生成管理スクリプト取得
        charaCreateManagerScript = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>();

        // Fresh spawn: the entry jump aims at the side's entry point, shifted by up to ±20. Its x
        // speed is 100–150, signed toward the target, its y speed is 150–200, and the floor is the
        // spawn height.
        if (!isLoad) {
            // 向かう場所設定
            movePoint = charaDataScript.GetCreatePoint(isLeft) + new Vector3(UnityEngine.Random.Range(-20.0f, 20.0f), UnityEngine.Random.Range(-20.0f, 20.0f), 0);

            // 床のY座標記録
            floorPositionY = transform.position.y;

            // ジャンプ力
            movePower = new Vector3(UnityEngine.Random.Range(100.0f, 150.0f), UnityEngine.Random.Range(150.0f, 200.0f), 0);
            if (movePoint.x - transform.position.x < 0)
            {
                movePower.x *= -1.0f;
            }

            // 初期化力保存処理
            startPower = movePower;

            // The bounce ends once startPower.y falls 25 below its first value. Since each landing
            // keeps 90%, any start from 150 to 200 stops after exactly two landings: for example,
            // 180 becomes 162 (not below 155) and then 145.8 (below).
            boundStopNum = startPower.y - 25.0f;

            // テクスチャの向き更新
            SetTextureDirec(movePower.x);
        }
    }
    // 入ってくる画面設定
    public void SetScreenPoint(bool setState)
    {
        // Read by SetInit, Start, target selection and Save, so it has to be set before SetInit.
        isLeft = setState;
    }

    // 初期設定
    public void SetInit(int setId)
    {
        // GakiCommon is cached here; OnIsKare repeats the lookup if it is still null.
        gakiCommonScript = GetComponent<GakiCommon>();

        myId = setId;

        // スプライト設定
        GetComponent<SpriteRenderer>().sprite = GameObject.Find("ZukanManager").GetComponent<ZukanManager>().GetSprite(setId);

        // 誕生座標設定
        Vector3 createPoint = Vector3.zero;

        // Fresh spawns use the same bands as their side's entry: x 300–310 or 780–850 with y
        // 60–80, or x ±150–250 with y 80–100.
        if (!isLoad)
        {
            if (!isLeft)
            {
                createPoint = new Vector3(UnityEngine.Random.Range(300.0f, 310.0f), UnityEngine.Random.Range(60.0f, 80.0f), 0);
                // 左右の位置
                if (UnityEngine.Random.Range(0, 100) < 50) {
                    // This runs half the time, because the integer Random.Range(0, 100) returns
                    // 0–99.
                    createPoint.x = UnityEngine.Random.Range(780.0f, 850.0f);
                }
            }
            else
            {
                createPoint = new Vector3(UnityEngine.Random.Range(150.0f, 250.0f), UnityEngine.Random.Range(80.0f, 100.0f), 0);
                // 左右の位置
                if (UnityEngine.Random.Range(0, 100) < 50) {
                    createPoint.x *= -1.0f;
                }
            }
        }
        else {
            // ロードした場合
            if (!isLeft)
            {
                // Restored characters appear inside their side's area and go straight to
                // SET_MOVE_POINT without an entry bounce.
                createPoint = new Vector3(UnityEngine.Random.Range(365.0f, 675.0f), UnityEngine.Random.Range(-30.0f, 60.0f), 0);
            }
            else
            {
                createPoint = new Vector3(UnityEngine.Random.Range(-85.0f, 85.0f), UnityEngine.Random.Range(-123.0f, 59.0f), 0);
            }

            // 移動状態設定
            moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
        }


        transform.position = createPoint;
    }

    // Update is called once per frame
    void Update()
    {
        // newPosition is the working copy of the position; the state code and movePower add to it
        // before it is written back.
        newPosition = transform.position;

        // カレ判定
        if (!isKare && moveState != CharaData.MOVE_STATE.GO_OUT)
        {
            // The state step adds its displacement, and then movePower adds the entry-bounce
            // velocity, which is zero at other times.
            UpdateNormalMove();

            newPosition += movePower * Time.deltaTime;
            transform.position = newPosition;

            swingTime += Time.deltaTime;
        }
        else {
            if (moveState != CharaData.MOVE_STATE.GO_OUT) {
                // Withered characters that have not been tapped are moved only by GakiCommon.
                gakiCommonScript.SetKareMoveUpdate();
            }
        }

        // けきゅう判定
        if (moveState == CharaData.MOVE_STATE.GO_OUT)
        {
            // 回転
            transform.rotation = Quaternion.Euler(0, rotationCount, 0);
            // GO_OUT first spins the sprite once around Y at 800°/s, taking about 0.45 s to reach
            // ±360, with the direction given by isRotationDirec. Only then does it fly along
            // moveDirec, with speed multiplied by 1.1 every frame and a ±20° wobble.
            if(rotationCount < 360.0f && rotationCount > -360.0f)
            {
                if (isRotationDirec)
                {
                    rotationCount += 800.0f * Time.deltaTime;
                }
                else
                {
                    rotationCount -= 800.0f * Time.deltaTime;
                }
            }
            else
            {
                // 移動速度
                newPosition += moveDirec * moveSpeed * Time.deltaTime;

                // 移動スピード
                moveSpeed *= 1.1f;

                // Z回転
                transform.rotation = Quaternion.Euler(0, 0, Mathf.Sin(20.0f * swingTime) * 20.0f);
            }

            // The drift set at the tap is added unchanged, because this GO_OUT branch applies no
            // gravity, so the drift stays constant while the fling accelerates.
            newPosition += movePower * Time.deltaTime;
            transform.position = newPosition;

            swingTime += Time.deltaTime;

            // 画面外に行ったら削除
            if (newPosition.y > CharaData.deadPointMax.y || newPosition.y < CharaData.deadPointMin.y || newPosition.x < CharaData.deadPointMin.x || newPosition.x > CharaData.deadPointMax.x) {
                // Leaving the CharaData dead rectangle on any side destroys the character, which
                // is the only exit from GO_OUT.
                Destroy(gameObject);
            }
        }
        // カレ判定
        else if(!isKare && execManagerScript.GetElapseSecFromEnd() >= CharaCreateManager.kareChangeTime) {
            // Withering happens once, for untapped characters, when ExecManager's elapsed seconds
            // from the end reach kareChangeTime. Velocity and sway are cleared before GakiCommon
            // takes over.
            movePower = Vector3.zero;
            transform.rotation = Quaternion.identity;
            isKare = true;

            // 共通化初期設定
            gakiCommonScript.InitKareMove();

            // スプライト設定
            GetComponent<SpriteRenderer>().sprite = charaCreateManagerScript.GetKareSprite(myId);
        }
    }
    // 通常移動の挙動
    void UpdateNormalMove()
    {
        switch (moveState)
        {
            // CREATE is the entry bounce: scaling is paused, and gravity of 400 units/s² bends the
            // jump. Each landing restarts the jump with 90% of the previous launch power.
            case CharaData.MOVE_STATE.CREATE:
                // コンポーネントのアクティブ状態変更
                GetComponent<SetCharaScale>().enabled = false;

                // ドスンと落ちる
                movePower.y -= 400.0f * Time.deltaTime;

                // 座標が下になったら飛び終了
                if(newPosition.y < floorPositionY)
                {
                    startPower.x *= 0.9f;
                    startPower.y *= 0.9f;

                    // 力の初期化
                    movePower = startPower;
                    // Snapping to the floor keeps each bounce starting from the spawn height.
                    newPosition.y = floorPositionY;

                    // もう十分跳ねていたら通常状態に変更
                    if(startPower.y < boundStopNum)
                    {
                        // 力の初期化
                        movePower = Vector3.zero;

                        // 移動状態設定
                        moveState = CharaData.MOVE_STATE.MOVE;
                        // After the last landing it walks to the movePoint set in Start at 50–80
                        // units/s, with scaling resumed.
                        moveSpeed = UnityEngine.Random.Range(50.0f, 80.0f);

                        // コンポーネントのアクティブ状態変更
                        GetComponent<SetCharaScale>().enabled = true;

                        // テクスチャの向き更新
                        SetTextureDirec(movePoint.x - newPosition.x);
                    }
                }
                break;
            // This is a 1% chance per frame, about 100 frames on average. The target is shifted by
            // up to ±20, and isRotationDirec decides which way the loop turns and, later, which
            // way the tap spin goes.
            case CharaData.MOVE_STATE.SET_MOVE_POINT:
                // 確率判定
                if (UnityEngine.Random.Range(0.0f, 100.0f) < 1.0f)
                {
                    // 向かう場所設定
                    movePoint = charaDataScript.GetMovePoint(isLeft) + new Vector3(UnityEngine.Random.Range(-20.0f, 20.0f), UnityEngine.Random.Range(-20.0f, 20.0f), 0.0f);
                    moveSpeed = UnityEngine.Random.Range(50.0f, 80.0f);

                    // 移動状態変更
                    moveState = CharaData.MOVE_STATE.MOVE;

                    // テクスチャの向き更新
                    SetTextureDirec(movePoint.x - newPosition.x);

                    // 逆方向回転決める
                    isRotationDirec = false;
                    if (UnityEngine.Random.Range(0.0f, 100.0f) < 50.0f)
                    {
                        isRotationDirec = true;
                    }
                }
                break;
            case CharaData.MOVE_STATE.MOVE:
                // The direction is the offset to the target plus a 60-unit vector rotating at 4
                // rad/s, a full turn about every 1.57 s, normalised. Far away it mostly heads for
                // the target, while close in the circling term dominates and gives a looping
                // approach. The two branches turn the offset in opposite senses.
                if (isRotationDirec)
                {
                    // 移動方向設定
                    Vector3 movePosToPosRing = new Vector3((movePoint.x - newPosition.x) + Mathf.Sin(moveTime * 4.0f) * 60.0f,
                                            (movePoint.y - newPosition.y) + Mathf.Cos(moveTime * 4.0f) * 60.0f, 0);
                    movePosToPosRing.Normalize();

                    // 座標更新
                    newPosition += movePosToPosRing * moveSpeed * Time.deltaTime;
                }
                else {
                    // 移動方向設定
                    Vector3 movePosToPosRing = new Vector3((movePoint.x - newPosition.x) + Mathf.Cos(moveTime * 4.0f) * 60.0f,
                                            (movePoint.y - newPosition.y) + Mathf.Sin(moveTime * 4.0f) * 60.0f, 0);
                    movePosToPosRing.Normalize();

                    // 座標更新
                    newPosition += movePosToPosRing * moveSpeed * Time.deltaTime;
                }

                // 左右に回転
                transform.rotation = Quaternion.Euler(0, 0, Mathf.Sin(3.0f * swingTime) * 3.0f);

                // 移動時間更新
                moveTime += Time.deltaTime;

                // 目的地着いたか判定
                if (Vector3.Distance(newPosition, movePoint) < 15.0f)
                {
                    // 移動状態変更
                    moveState = CharaData.MOVE_STATE.ACTION_A;

                    // 回転の初期化
                    transform.rotation = Quaternion.identity;

                    // ランダム移動初期化
                    randomMove = false;
                    // Arrival within 15 units starts the two-second wiggle, and randomMove picks
                    // which mirrored pattern it uses.
                    if (UnityEngine.Random.Range(0.0f, 100.0f) < 50.0f)
                    {
                        randomMove = true;
                    }

                    // スピード初期化
                    moveSpeed = UnityEngine.Random.Range(50.0f, 80.0f);

                    // 移動時間初期化
                    moveTime = 0.0f;
                }
                break;
            // moveTimeRate maps two seconds onto 0–1. The sprite drifts one way below 0.3 or above
            // 0.9 and the opposite way between 0.5 and 0.8 (except exactly 0.7). In the gaps it
            // stands still and re-rolls randomMove and speed.
            case CharaData.MOVE_STATE.ACTION_A: {
                    // 左右に回転
                    transform.rotation = Quaternion.Euler(0, 0, Mathf.Sin(20.0f * swingTime) * 5.0f);

                    // 2秒以上経ったら動き終了
                    float moveTimeRate = moveTime / 2.0f;
                    // After two seconds it stands still with a 2% chance per frame of returning to
                    // target selection; there is no hop.
                    if (moveTime > 2.0f)
                    {
                        // 回転初期化
                        transform.rotation = Quaternion.identity;

                        // 停止
                        moveSpeed = 0.0f;
                        moveDirec = Vector3.zero;

                        // 確率判定
                        if (UnityEngine.Random.Range(0.0f, 100.0f) < 2.0f)
                        {
                            // 移動位置決める状態に変更
                            moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
                            // Resetting moveTime restarts the looping offset in MOVE from phase
                            // zero.
                            moveTime = 0.0f;
                        }
                    }
                    else if (!randomMove)
                    {
                        // 左下
                        if (moveTimeRate < 0.3f || moveTimeRate > 0.9f)
                        {
                            // This vector has a length of about 0.21, so at speed 65 the sprite
                            // moves roughly 14 units per second, and its facing follows the sign
                            // of x.
                            moveDirec = new Vector3(0.07f, 0.2f);

                            // テクスチャの向き更新
                            SetTextureDirec(moveDirec.x);
                        }
                        // 右上
                        else if (moveTimeRate > 0.5f && moveTimeRate < 0.7f || moveTimeRate > 0.7f && moveTimeRate < 0.8f)
                        {
                            moveDirec = new Vector3(-0.07f, -0.2f);
                            // テクスチャの向き更新
                            SetTextureDirec(moveDirec.x);
                        }
                        else
                        {
                            // Re-rolling here lets the next drift phase use the other pattern or a
                            // new speed.
                            moveDirec = Vector3.zero;
                            // 回転初期化
                            transform.rotation = Quaternion.identity;

                            // ランダム移動初期化
                            randomMove = false;
                            if (UnityEngine.Random.Range(0.0f, 100.0f) < 50.0f)
                            {
                                randomMove = true;
                            }

                            // スピード初期化
                            moveSpeed = UnityEngine.Random.Range(50.0f, 80.0f);
                        }

                    }
                    else
                    {
                        // 右下
                        if (moveTimeRate < 0.3f || moveTimeRate > 0.9f)
                        {
                            // Same timing as the other pattern, but with the x components negated.
                            moveDirec = new Vector3(-0.07f, 0.2f);

                            // テクスチャの向き更新
                            SetTextureDirec(moveDirec.x);
                        }
                        // 左上
                        else if (moveTimeRate > 0.5f && moveTimeRate < 0.7f || moveTimeRate > 0.7f && moveTimeRate < 0.8f)
                        {
                            moveDirec = new Vector3(0.07f, -0.2f);
                            // テクスチャの向き更新
                            SetTextureDirec(moveDirec.x);
                        }
                        else
                        {
                            moveDirec = Vector3.zero;
                            // 回転初期化
                            transform.rotation = Quaternion.identity;

                            // ランダム移動初期化
                            randomMove = false;
                            if (UnityEngine.Random.Range(0.0f, 100.0f) < 50.0f)
                            {
                                randomMove = true;
                            }

                            // スピード初期化
                            moveSpeed = UnityEngine.Random.Range(50.0f, 80.0f);
                        }
                    }

                    // 移動時間更新
                    moveTime += Time.deltaTime;

                    // 移動更新
                    newPosition += moveDirec * moveSpeed * Time.deltaTime;
                }
                break;
        }
    }

    // タップした時
    private void OnMouseOver()
    {
        // Taps are ignored on the title screen.
        if (gameManagerScript.GetGameState() == GameManager.GAME_STATE.TITLE)
        {
            return;
        }

        // OnMouseOver fires every frame while hovering, so a held left button counts as a tap. The
        // GO_OUT check limits it to one.
        if (Input.GetMouseButton(0) && moveState != CharaData.MOVE_STATE.GO_OUT)
        {
            // SE再生
            if (!isKare)
            {
                GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_TAP);
            }
            else {
                GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_BAD);
            }

            // 新規獲得判定
            ZukanManager zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
            // The first tap of this ID marks it obtained and raises a notice and a new mark.
            if (!zukanManagerScript.IsGet(myId)) {
                zukanManagerScript.SetIsGet(myId);
                ZukanDetailManager zukanDetailManagerScript = GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>();
                zukanDetailManagerScript.CreateNoticeObj(false);
                zukanDetailManagerScript.SetIsCreateNewMark(myId);
            }

            // タップ数追加
            charaCreateManagerScript.AddTapNum(myId);


            // グッズ生成判定
            GameObject.Find("GoodsCreateManager").GetComponent<GoodsCreateManager>().CreateJudge(transform.position);

            // 移動状態設定
            moveState = CharaData.MOVE_STATE.GO_OUT;

            // 移動方向設定
            moveDirec = new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f), 0);
            // Each axis is random but capped at 0.4, giving −1…0.4. The vector is not normalised,
            // so its length scales the 50–80 fling speed.
            moveDirec.x = Mathf.Min(moveDirec.x, 0.4f);
            moveDirec.y = Mathf.Min(moveDirec.y, 0.4f);

            // 移動スピード
            moveSpeed = UnityEngine.Random.Range(50.0f, 80.0f);

            // コイン生成
            if (isKare)
            {
                // A withered character drops one coin flagged with SetKareCoin; others drop
                // GetCreateCoinNum plain coins.
                GameObject createObj = Instantiate(coinObj, transform.position, Quaternion.identity);
                createObj.GetComponent<Coin>().SetKareCoin();
            }
            else
            {
                for (int idx = 0; idx < charaCreateManagerScript.GetCreateCoinNum(myId); idx++) {
                    Instantiate(coinObj, transform.position, Quaternion.identity);
                }
            }

            // 力設定
            movePower.y = UnityEngine.Random.Range(100.0f, 130.0f);
            // The constant drift for the fling has y of 100–130 upward and x of 50–80 pointing the
            // same way as moveDirec.x.
            movePower.x = UnityEngine.Random.Range(50.0f, 80.0f);
            if (moveDirec.x < 0)
            {
                movePower.x *= -1;
            }

            // 回転の初期化
            transform.rotation = Quaternion.identity;

            // 共通けきゅう処理
            gakiCommonScript.TapCommon(isLeft);

            // テクスチャの向き更新
            SetTextureDirec(moveDirec.x);

            // コンポーネントのアクティブ状態変更
            GetComponent<SetCharaScale>().enabled = true;
        }
    }
    // テクスチャの向き
    void SetTextureDirec(float DirecX)
    {
        // Negative x faces the texture with 1, and zero or positive x with −1.
        if (DirecX < 0)
        {
            GetComponent<SetCharaScale>().SetTextureDirec(1);
        }
        else
        {
            GetComponent<SetCharaScale>().SetTextureDirec(-1);
        }
    }

    // セーブ
    public void Save(int saveIndex) {
        // KeyNameを作成（indexをつけることで複数保存できるように）
        string isLeft_KeyName = "isLeft" + saveIndex;
        // Keys carry the slot index, so slot 2 writes isLeft2, isKare2 and myId2, with booleans
        // stored as 1 or 0. Position and state are not stored.
        string isKare_KeyName = "isKare" + saveIndex;
        string myId_KeyName = "myId" + saveIndex;

        // 右から来たか左から来たか
        if (isLeft)
        {
            PlayerPrefs.SetInt(isLeft_KeyName, 1);
        }
        else
        {
            PlayerPrefs.SetInt(isLeft_KeyName, 0);
        }

        // カレボタン判定
        if (isKare)
        {
            PlayerPrefs.SetInt(isKare_KeyName, 1);
        }
        else
        {
            PlayerPrefs.SetInt(isKare_KeyName, 0);
        }

        // キャラID
        PlayerPrefs.SetInt(myId_KeyName, myId);
    }

    /// <summary>
    /// Restores the withered look; it finds its components itself, so it does not depend on Start
    /// or SetInit having cached them.
    /// </summary>
    public void OnIsKare() {
        // nullならとる
        if (gakiCommonScript == null) {
            gakiCommonScript = GetComponent<GakiCommon>();
        }

       isKare = true;

        // 共通化初期設定
        gakiCommonScript.InitKareMove();

        // スプライト設定
        GetComponent<SpriteRenderer>().sprite = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>().GetKareSprite(myId);
    }
}
