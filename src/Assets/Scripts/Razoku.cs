/*
 * Moves one character sprite through a per-frame state machine keyed on CharaData.MOVE_STATE. It
 * drops in from a spawn point with shrinking bounces, then idles and at random walks to a jittered
 * target with a sway. On arrival it either idles again or does one hop in place. SetScreenPoint
 * and, for restored characters, SetIsLoad set m_isLeft and m_isLoad, which SetInit and Start then
 * read to choose spawn or restored positions. A click switches to GO_OUT, spawns coins and flings
 * the sprite along an arc until it leaves CharaData's dead-point bounds and is destroyed. Once
 * ExecManager's elapsed time reaches CharaCreateManager.kareChangeTime, GakiCommon's Kare movement
 * replaces normal movement.
 */
using UnityEngine;

public class Razoku : MonoBehaviour
{
    //==========メンバ
    //m_挙動
    CharaData.MOVE_STATE m_moveState;
    /// <summary>
    /// Unit vector from the current position toward m_movePoint, recomputed every frame in MOVE.
    /// </summary>
    Vector3 m_moveDirec = Vector3.zero;
    float m_moveSpeed = 0.0f;
    Vector3 m_movePower = Vector3.zero;    //移動ベクトル
    /// <summary>
    /// Only its sign and size matter per bounce: each landing scales it by 0.9 and copies it into
    /// m_movePower, so the hop is restarted from it.
    /// </summary>
    Vector3 m_startPower = Vector3.zero;   //最初の移動ベクトル(落下によるバウンド用)
    /// <summary>
    /// Target position with a random offset of up to 20 units on each axis, so characters sent to
    /// the same point do not stack.
    /// </summary>
    Vector3 m_movePoint = Vector3.zero;
    float m_floorPositionY = 0.0f;           //地面の座標
    float m_swingTime = 0.0f;                   //体を揺らす為の経過時間

    //終了時間後
    [HideInInspector]
    public GameObject coinObj;
    CharaData m_charaDataScript;
    /// <summary>
    /// Id given to SetInit; used for the normal and Kare sprites, tap counts, coin counts and the
    /// saved "myId" key.
    /// </summary>
    int m_myId;
    /// <summary>
    /// True while the spawn drop is still bouncing; once false, CREATE only slides the character to
    /// a stop.
    /// </summary>
    bool m_isCreateDown = true;            //落下中かチェック用
    /// <summary>
    /// Working position for this frame: copied from the transform at the top of Update, changed by
    /// the state code, then written back.
    /// </summary>
    Vector3 m_newPosition = Vector3.zero;
    bool m_isLeft;
    /// <summary>
    /// Tilt angle used only in GO_OUT; reset to zero on tap and clamped to ±45 degrees.
    /// </summary>
    float m_rotationCount;
    /// <summary>
    /// Upward acceleration for the GO_OUT arc, chosen once per instance so flung characters do not
    /// move in step.
    /// </summary>
    float m_gravity;
    GakiCommon m_gakiCommonScript;
    /// <summary>
    /// Once set, normal movement and the Kare switch in Update are skipped, and taps give a single
    /// Kare coin.
    /// </summary>
    bool m_isKare;
    ExecManager m_execManagerScript;
    CharaCreateManager m_charaCreateManagerScript;
    /// <summary>
    /// Set by SetIsLoad before SetInit and Start, so restored characters skip the spawn drop.
    /// </summary>
    bool m_isLoad;
    GameManager m_gameManagerScript;

    // Use this for initialization
    void Start()
    {
        // Each manager is looked up by object name, so the scene must contain objects with exactly
        // these names or the GetComponent call fails.
        m_gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();
        m_charaDataScript = GameObject.Find("CharaData").GetComponent<CharaData>();
        m_execManagerScript = GameObject.Find("ExecManager").GetComponent<ExecManager>();
        m_charaCreateManagerScript = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>();

        //重力取得
        m_gravity = Random.Range(1800.0f, 2500.0f);

        // Restored characters keep the SET_MOVE_POINT state that SetInit gave them, so none of the
        // drop parameters are needed.
        if (!m_isLoad)
        {
            //環境作成用コライダーのポイントを登録
            m_movePoint = m_charaDataScript.GetCreatePoint(m_isLeft) + new Vector3(Random.Range(-20.0f, 20.0f), Random.Range(-20.0f, 20.0f), 0.0f);

            //初速移動方向を登録
            m_startPower.y = Random.Range(300.0f, 350.0f);
            // Bounce horizontal speed of 50–80; a coin flip decides whether it goes left or right.
            m_startPower.x = Random.Range(50.0f, 80.0f);
            if (Random.Range(0.0f, 100.0f) < 50.0f)
            {
                m_startPower.x *= -1.0f;
            }  

            //移動方向を登録
            if (m_isLeft)
            {
                //床位置登録
                m_floorPositionY = 110;
            }
            else
            {
                //床位置登録
                m_floorPositionY = 110;
            }       
            // Drift of 50–60 units per second used during the first fall, before the first landing
            // replaces m_movePower with m_startPower.
            m_movePower.x = Random.Range(50.0f, 60.0f);
            if (Random.Range(0.0f, 100.0f) < 50.0f)
            {
                m_movePower.x *= -1.0f;
            }

            //見た目反転
            SetTextureDirec(m_movePower.x);
        }
    }

    //左右別座標セット
    public void SetScreenPoint(bool setState)
    {
        // Must be called before SetInit, because SetInit reads this side flag to pick the spawn
        // area.
        m_isLeft = setState;
    }

    //初期化
    public void SetInit(int setId)
    {
        //ガキ共通スクリプトを参照
        m_gakiCommonScript = GetComponent<GakiCommon>();

        m_myId = setId;
        // The sprite comes from ZukanManager by id, so SetInit must run before OnIsKare, which
        // reads the same id.
        GetComponent<SpriteRenderer>().sprite = GameObject.Find("ZukanManager").GetComponent<ZukanManager>().GetSprite(setId);

        //座標登録
        Vector3 setPos = Vector3.zero;
        if (!m_isLoad)
        {
            // New characters start well above the floor height of 110 that Start sets, which gives
            // the drop room to fall.
            if (!m_isLeft)
            {
                setPos = new Vector3(Random.Range(380.0f, 610.0f), 350, 0.0f);
            }
            else
            {
                setPos = new Vector3(Random.Range(-120.0f, 90.0f), 330.0f, 0.0f);
            }
        }
        else
        {
            // Restored characters are placed at a random spot on their side and go straight to
            // idling, with no drop.
            if (!m_isLeft)
            {
                setPos = new Vector3(Random.Range(365.0f, 675.0f), Random.Range(-30.0f, 60.0f), 0.0f);
            }
            else
            {
                setPos = new Vector3(Random.Range(-85.0f, 85.0f), Random.Range(-123.0f, 59.0f), 0.0f);
            }
            // Skipping CREATE here also skips the SetScale call in CREATE.
            m_moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
        }
        transform.position = setPos;
    }

    /// <summary>
    /// Order per frame: normal or Kare movement, then the GO_OUT flight, then the one-time check
    /// for the Kare switch.
    /// </summary>
    void Update ()
    {
        //移動への影響値を足す
        m_newPosition = transform.position;

        //通常時挙動
        if (!m_isKare && m_moveState != CharaData.MOVE_STATE.GO_OUT)
        {
            UpdateNormalMove();
            // UpdateNormalMove may already have moved m_newPosition directly (MOVE does);
            // m_movePower is added on top, and it is zero except during drops and hops.
            m_newPosition += m_movePower * Time.deltaTime;

            transform.position = m_newPosition;
            m_swingTime += Time.deltaTime;
        }
        else if(m_moveState != CharaData.MOVE_STATE.GO_OUT)
        {
            // While Kare, GakiCommon drives the movement and this script only watches for GO_OUT.
            m_gakiCommonScript.SetKareMoveUpdate();
        }

        //画面外なら削除
        if (m_moveState == CharaData.MOVE_STATE.GO_OUT)
        {
            //左右では進行方向に回転
            if (m_movePower.x < 0.0f)
            {
                // Moving left tilts toward +45 and moving right toward −45, at 150 degrees per
                // second, so the limit is reached in 0.3 s.
                transform.rotation = Quaternion.Euler(0.0f, 0.0f, m_rotationCount);
                m_rotationCount += 150.0f * Time.deltaTime;
                if (m_rotationCount > 45.0f) m_rotationCount = 45.0f;
            }
            else
            {
                transform.rotation = Quaternion.Euler(0.0f, 0.0f, m_rotationCount);
                m_rotationCount -= 150.0f * Time.deltaTime;
                if (m_rotationCount < -45.0f) m_rotationCount = -45.0f;
            }
            // Multiplied once per frame: 300 units/s becomes about 594 after 14 frames, since
            // 1.05^14 ≈ 1.98.
            m_movePower.x *= 1.05f;

            //重力補正
            m_movePower.y += m_gravity * Time.deltaTime;
            
            // Vertical speed starts at −700 to −650 and grows by m_gravity per second, so with
            // 2000 it crosses zero after about 0.33 s and the arc turns upward.
            m_newPosition += m_movePower * Time.deltaTime;
            transform.position = m_newPosition;
            m_swingTime += Time.deltaTime;

            //アウトフレームアウト時
            if (m_newPosition.y > CharaData.deadPointMax.y ||
                m_newPosition.y < CharaData.deadPointMin.y ||
                m_newPosition.x < CharaData.deadPointMin.x ||
                m_newPosition.x > CharaData.deadPointMax.x)
            {
                // Destroying the object also ends its Update and OnMouseOver calls.
                Destroy(gameObject);
            }
        }
        //終了から14時間経過後
        else if(!m_isKare && m_execManagerScript.GetElapseSecFromEnd() >= CharaCreateManager.kareChangeTime)
        {
            //挙動停止と色をつける
            m_movePower = Vector3.zero;
            // Runs only once, since m_isKare now blocks both this branch and normal movement.
            transform.rotation = Quaternion.identity;
            m_isKare = true;
            m_gakiCommonScript.InitKareMove();
            GetComponent<SpriteRenderer>().sprite = m_charaCreateManagerScript.GetKareSprite(m_myId);
        }

        
    }

    //通常時移動挙動
    void UpdateNormalMove()
    {
        // Each case reads and writes m_newPosition, m_movePower and m_moveState, which Update then
        // applies.
        switch (m_moveState)
        {
            case CharaData.MOVE_STATE.CREATE:
                //SetCharaScaleのスケールを設定
                if (!GetComponent<SetCharaScale>().enabled)
                {
                    // Scales using the landing height, since the character ends the drop at
                    // m_floorPositionY.
                    GetComponent<SetCharaScale>().SetScale(m_floorPositionY);
                    GetComponent<SetCharaScale>().enabled = false;
                }

                if (m_isCreateDown)
                {
                    // Gravity of 1200 units/s² pulls the character down until it reaches the
                    // floor.
                    m_movePower.y -= 1200.0f * Time.deltaTime;
                    // Each time the character dips below the floor, it either ends the drop or
                    // bounces again with less power.
                    if (m_newPosition.y < m_floorPositionY)
                    {
                        //小さく跳ねて最後に着地する演出
                        if (m_startPower.y < 250)
                        {
                            // The drop ends once the bounce power falls below 250. Starting at
                            // 350, the bounces are 315, 283.5 and 255.2, then 229.6 stops it on
                            // the fifth landing. Starting at 300, it stops on the third landing.
                            m_isCreateDown = false;
                            m_movePower.y = 0.0f;
                        }
                        else
                        {
                            m_startPower.x *= 0.9f;
                            m_startPower.y *= 0.9f;
                            m_movePower = m_startPower;
                            // Snapping to the floor keeps the next frame from detecting another
                            // landing at once.
                            m_newPosition.y = m_floorPositionY;
                        }

                        //地面にいるとき傾く
                        if (m_movePower.x < 0.0f)
                        {
                            // Tilts toward the drift direction while on the ground.
                            transform.rotation = Quaternion.Euler(0.0f, 0.0f, 35.0f);
                        }
                        else
                        {
                            transform.rotation = Quaternion.Euler(0.0f, 0.0f, -35.0f);
                        }
                    }
                }
                else
                {
                    transform.rotation = Quaternion.identity;
                    // Slide speed drops by 10% each frame; 60 units/s falls below 0.5 after about
                    // 46 frames, and the character then begins idling.
                    m_movePower.x *= 0.9f;
                    if (Mathf.Abs(m_movePower.x) < 0.5f)
                    {
                        m_movePower.x = 0.0f;
                        m_moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
                    }
                }
                break;
            // 2% chance per frame, so at 60 fps the wait averages about 50 frames.
            case CharaData.MOVE_STATE.SET_MOVE_POINT:
                //ランダムで次にコライダーポイントに移動開始
                if (Random.Range(0.0f, 100.0f) < 2.0f)
                {
                    //移動ポイントを設定	
                    m_movePoint = m_charaDataScript.GetMovePoint(m_isLeft) + new Vector3(Random.Range(-20.0f, 20.0f), Random.Range(-20.0f, 20.0f), 0.0f);

                    //移動速度設定
                    m_moveSpeed = Random.Range(100.0f, 130.0f);

                    //移動開始
                    m_moveState = CharaData.MOVE_STATE.MOVE;

                    //進行方向に向きを変える
                    SetTextureDirec(m_movePoint.x - m_newPosition.x);
                }
                // Until the roll succeeds, the character stays where it is.
                break;
            case CharaData.MOVE_STATE.MOVE:
                //移動ポイントの方向ベクトル取得
                m_moveDirec = m_movePoint - m_newPosition;
                
                // If the character is exactly on the target, Normalize returns a zero vector and
                // the character stays still.
                m_moveDirec.Normalize();

                //移動ポイントに向かって移動
                m_newPosition += m_moveDirec * m_moveSpeed * Time.deltaTime;

                //移動中は体を揺らす
                transform.rotation = Quaternion.Euler(0.0f, 0.0f, Mathf.Sin(20.0f * m_swingTime) * 15.0f);

                //移動ポイントに近づいたら次の行動に
                if (Vector3.Distance(m_newPosition, m_movePoint) < 5.0f)
                {
                    // Within 5 units of the target the walk ends. At 100–130 units/s each frame
                    // moves far less than 5 units, so the target is not overshot.
                    transform.rotation = Quaternion.identity;
                    //ランダムで通常時の行動反映
                    if (Random.Range(0.0f, 100.0f) < 50.0f)
                    {
                        //ここ居た座標を年に落下するときの位置に
                        m_floorPositionY = transform.position.y;

                        //このまま次の移動先に
                        m_moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
                    }
                    else
                    {
                        //落下開始
                        m_moveState = CharaData.MOVE_STATE.ACTION_B;
                        // Starts a single hop in place; the positive m_startPower.y marks that one
                        // more bounce is due.
                        transform.rotation = Quaternion.identity;

                        //バウンド用に初速登録
                        m_movePower.y = Random.Range(200.0f, 230.0f);
                        m_startPower.y = m_movePower.y;

                        //ここに居た座標を年に落下するときの位置に
                        m_floorPositionY = transform.position.y;
                        // Scaling is paused for the hop and turned back on when ACTION_B finishes.
                        GetComponent<SetCharaScale>().enabled = false;
                    }
                }
                break;
            // This character has no ACTION_A behavior; the state is never entered here.
            case CharaData.MOVE_STATE.ACTION_A:
                break;
            case CharaData.MOVE_STATE.ACTION_B:
                // Stronger gravity than the spawn drop, so the hop is short.
                m_movePower.y -= 1800.0f * Time.deltaTime;

                // Landing below the hop's starting height ends the current arc.
                if (m_floorPositionY > m_newPosition.y)
                {
                    //バウンド時の挙動
                    if (m_startPower.y > 0.0f)
                    {
                        // First landing: snap to the floor and hop again, then set m_startPower.y
                        // to −1 so the next landing ends the action.
                        m_newPosition.y = m_floorPositionY;

                        //減速して弾む
                        m_movePower.y = Random.Range(200.0f, 230.0f);
                        m_startPower.y = -1.0f;
                    }
                    else
                    {
                        //次の移動に移る
                        m_moveSpeed = Random.Range(400.0f, 450.0f);
                        // Returns to idling with zero vertical speed; the next MOVE speed is
                        // rolled in SET_MOVE_POINT.
                        m_moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
                        m_movePower.y = 0.0f;
                        transform.rotation = Quaternion.identity;
                        // Re-enables the scaling paused when the hop began.
                        GetComponent<SetCharaScale>().enabled = true;
                    }
                }
                break;
        }
    }

    //ガキにカーソルが触れてるとき
    void OnMouseOver()
    {
        //ゲーム中でないなら操作しない
        if (m_gameManagerScript.GetGameState() == GameManager.GAME_STATE.TITLE)
        {
            // Taps do nothing on the title screen.
            return;
        }

        //タップした場合
        if (Input.GetMouseButton(0) && m_moveState != CharaData.MOVE_STATE.GO_OUT)
        {
            // Holding the button while hovering counts as a tap; the GO_OUT check keeps it from
            // firing twice, and Kare characters play a different sound.
            if (!m_isKare)
            {
                GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_TAP);
            }
            else
            {
                GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_BAD);
            }

            //図鑑リセット外に持たせた
            ZukanManager zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
            // Only the first tap on an id marks it as obtained and triggers the notice and new
            // mark.
            if (!zukanManagerScript.IsGet(m_myId))
            {
                zukanManagerScript.SetIsGet(m_myId);
                ZukanDetailManager zukanDetail = GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>();
                zukanDetail.CreateNoticeObj(false);
                zukanDetail.SetIsCreateNewMark(m_myId);
            }

            //タップ回数を増やす
            m_charaCreateManagerScript.AddTapNum(m_myId);

            //ガキ評価生成
            GameObject.Find("GoodsCreateManager").GetComponent<GoodsCreateManager>().CreateJudge(transform.position);

            //画面外へ移動開始
            m_moveState = CharaData.MOVE_STATE.GO_OUT;
            // A Kare character gives one coin marked by SetKareCoin. Otherwise GetCreateCoinNum is
            // read again on each loop pass to decide the coin count.
            if (m_isKare)
            {
                var kareCoin = Instantiate(coinObj, transform.position, Quaternion.identity);
                kareCoin.GetComponent<Coin>().SetKareCoin();
            }
            else
            {
                for (int i = 0; i < m_charaCreateManagerScript.GetCreateCoinNum(m_myId); i++)
                {
                    Instantiate(coinObj, transform.position, Quaternion.identity);
                }
            }
            
            // Fling speed of 300–400 in a random horizontal direction, with a vertical start of
            // −700 to −650 that m_gravity later turns around.
            m_movePower.x = Random.Range(300.0f, 400.0f);
            if (Random.Range(0.0f, 100.0f) < 50.0f)
            {
                m_movePower.x *= -1.0f;
            }
            m_movePower.y = Random.Range(-700.0f, -650.0f);
            transform.rotation = Quaternion.identity;

            // Shared tap handling in GakiCommon, told which side this character is on.
            m_gakiCommonScript.TapCommon(m_isLeft);

            //画像反転
            GetComponent<SetCharaScale>().enabled = true;
            SetTextureDirec(m_movePower.x);
            GetComponent<SetCharaScale>().Update();
            GetComponent<SetCharaScale>().enabled = false;

            //回転ようにリセット
            m_rotationCount = 0.0f;
        }
    }

    //向きをテクスチャに反映する用
    void SetTextureDirec(float DirecX)
    {
        // Negative x passes 1, while zero or positive passes −1, so a still character faces the
        // same way as one moving right.
        if (DirecX < 0.0f)
        {
            GetComponent<SetCharaScale>().SetTextureDirec(1.0f);
        }
        else
        {
            GetComponent<SetCharaScale>().SetTextureDirec(-1.0f);
        }
    }

    //セーブ
    public void Save(int saveIndex)
    {
        // Keys end in the slot index, e.g. slot 3 writes "isLeft3", "isKare3" and "myId3".
        // Position and state are not written, so restored characters get new random spots from
        // SetInit.
        if (m_isLeft)
        {
            PlayerPrefs.SetInt("isLeft" + saveIndex.ToString(), 1);
        }
        else
        {
            PlayerPrefs.SetInt("isLeft" + saveIndex.ToString(), 0);
        }

        if (m_isKare)
        {
            PlayerPrefs.SetInt("isKare" + saveIndex.ToString(), 1);
        }
        else
        {
            PlayerPrefs.SetInt("isKare" + saveIndex.ToString(), 0);
        }

        PlayerPrefs.SetInt("myId" + saveIndex.ToString(), m_myId);
    }

    //生成時枯らし状態なら呼ぶメソッド
    public void OnIsKare()
    {
        // GakiCommon is fetched here if SetInit has not set it yet.
        if(m_gakiCommonScript == null)
        {
            m_gakiCommonScript = GetComponent<GakiCommon>();
        }

        m_isKare = true;
        m_gakiCommonScript.InitKareMove();
        GetComponent<SpriteRenderer>().sprite = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>().GetKareSprite(m_myId);
    }

    //ロード中フラグ
    public void SetIsLoad()
    {
        // Must come before SetInit and Start, which both read this flag.
        m_isLoad = true;
    }
}
