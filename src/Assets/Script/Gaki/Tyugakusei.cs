/*
 * Drives one character sprite that hops between random points on its side of the screen, runs a
 * two-second stepping pattern while idle, and on a left-button press jumps, then flies off screen
 * while spawning coins. SetScreenPoint and, for restored characters, SetIsLoad must come before
 * SetInit, since SetInit reads both flags to pick the start position; Start then caches the scene
 * managers by object name. Each frame Update copies the transform into newPosition, lets
 * UpdateNormalMove or GakiCommon change it, adds movePower and writes it back. Once enough time
 * has elapsed, the character switches to its kare state and GakiCommon takes over the motion.
 */
using UnityEngine;

public class Tyugakusei : MonoBehaviour
{
    //移動スピード
    private CharaData.MOVE_STATE moveState;
    /// <summary>
    /// Units per second along moveDirec; in GO_OUT it is multiplied by 1.01 every frame, so its
    /// growth depends on frame count, not elapsed time.
    /// </summary>
    private float moveSpeed;
    //床のポジション
    private float floorPositionY;
    //揺れ動くやつ用
    private float swingTime;
    //コイン用のやつ
    public GameObject coinObj;
    //charaDataObjのやつ
    private CharaData charaDataScript;
    //自分のID
    private int myId;
    //初期配置
    private bool isLeft;
    //GakiCommon
    private GakiCommon gakiCommonScript;
    //カレーフラグ
    private bool isKare;
    //ExecManager
    private ExecManager execManagerScript;
    //CharaCreateManager用
    private CharaCreateManager charaCreateManagerScript;

    /// <summary>
    /// When true, the ACTION_B step pattern is mirrored horizontally.
    /// </summary>
    private bool randomMove;
    /// <summary>
    /// Seconds spent in ACTION_B, and the phase of the sideways weave during the GO_OUT flight.
    /// </summary>
    private float moveTime;
    /// <summary>
    /// Set for characters restored from saved data; switches both SetInit and Start to the restore
    /// path, so it only matters if set before they run.
    /// </summary>
    private bool isLoad;

    /// <summary>
    /// Direction of travel: normalized toward movePoint while walking, but a raw, unnormalized step
    /// or flight vector in ACTION_B and GO_OUT.
    /// </summary>
    private Vector3 moveDirec = Vector3.zero;
    /// <summary>
    /// Velocity added on top of the directed movement every frame; its y component carries the hops
    /// and is pulled down by gravity in MOVE and in the GO_OUT hop.
    /// </summary>
    private Vector3 movePower = Vector3.zero;
    /// <summary>
    /// Only y is read: it is positive while the post-tap hop is airborne and becomes -1 on landing,
    /// which switches GO_OUT to straight flight.
    /// </summary>
    private Vector3 startPower = Vector3.zero;
    //ガキが取得している到達点
    private Vector3 movePoint = Vector3.zero;
    /// <summary>
    /// Working position for the current frame, written back to the transform once all movement has
    /// been added.
    /// </summary>
    private Vector3 newPosition = Vector3.zero;

    //ゲームマネージャー
    private GameManager gameManagerScript;

    public void SetIsLoad()
    {
        this.isLoad = true;
    }
    /// <summary>
    /// Start runs before the first Update, so when SetInit is called right after spawning, the
    /// floor taken here is the y that SetInit chose. Restored characters skip this block, and
    /// SET_MOVE_POINT fills in the floor and target for them later. SetTextureDirec(0) faces the
    /// sprite the same way any non-negative direction does.
    /// </summary>
    void Start ()
    {
        this.gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();
        this.charaDataScript   = GameObject.Find("CharaData").GetComponent<CharaData>();
        this.execManagerScript = GameObject.Find("ExecManager").GetComponent<ExecManager>();
        this.charaCreateManagerScript = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>();
        if (!this.isLoad)
        {
            this.floorPositionY = this.transform.position.y;
            this.movePoint = this.charaDataScript.GetCreatePoint(this.isLeft)
                + new Vector3(Random.Range(-20.0f, 20.0f), Random.Range(-20.0f, 20.0f), 0.0f);
            this.movePower = Vector3.zero;
            this.SetTextureDirec(this.movePower.x);
        }
    }
    //配置設定
    public void SetScreenPoint(bool setState)
    {
        this.isLeft = setState;
    }
    /// <summary>
    /// For a new right-side character x is 300–310 or, half the time, 780–850. For a new left-side
    /// one x is 150–250 and is negated half the time, so 200 becomes -200. Restored characters are
    /// scattered over a wider area and go straight to SET_MOVE_POINT.
    /// </summary>
    public void SetInit(int setId)
    {
        this.gakiCommonScript = this.GetComponent<GakiCommon>();
        this.myId = setId;
        this.GetComponent<SpriteRenderer>().sprite = GameObject.Find("ZukanManager").GetComponent<ZukanManager>().GetSprite(setId);
        Vector3 setVect = Vector3.zero;
        if (!this.isLoad)
        {
            if (!this.isLeft)
            {
                setVect = new Vector3(Random.Range(300.0f, 310.0f), Random.Range(60.0f, 80.0f), 0.0f);
                // The integer overload of Random.Range excludes 100, so exactly 50 of the 100
                // possible values pass this test.
                if (Random.Range(0, 100) < 50)
                {
                    setVect.x = Random.Range(780.0f, 850.0f);
                }
            }
            else
            {
                setVect = new Vector3(Random.Range(150.0f, 250.0f), Random.Range(80.0f, 100.0f), 0.0f);
                if (Random.Range(0, 100) < 50)
                {
                    setVect.x *= -1.0f;
                }
            }
        }
        else
        {
            if(this.isLeft == false)
            {
                setVect = new Vector3(Random.Range(365.0f, 675.0f), Random.Range(-30.0f, 60.0f), 0.0f);
            }
            else
            {
                setVect = new Vector3(Random.Range(-85.0f, 85.0f), Random.Range(-123.0f, 59.0f), 0.0f);
            }
            moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
        }
        this.transform.position = setVect;
    }
    void Update ()
    {
        // newPosition is reloaded from the transform every frame, so moves made elsewhere, such as
        // by GakiCommon, are kept.
        this.newPosition = this.transform.position;
        //これは普通のキャラクターの動き(カレー以外)
        if (!this.isKare && this.moveState != CharaData.MOVE_STATE.GO_OUT)
        {
            this.UpdateNormalMove();
            // movePower is added after the state step, so gravity applied in MOVE affects the same
            // frame's position.
            this.newPosition += this.movePower * Time.deltaTime;
            this.transform.position = this.newPosition;
            this.swingTime += Time.deltaTime;
        }
        else if(this.moveState != CharaData.MOVE_STATE.GO_OUT)
        {
            // In the kare state GakiCommon moves the character, and this script adds no movement
            // of its own.
            this.gakiCommonScript.SetKareMoveUpdate();
        }
        //タップから動き始めの動き
        if (this.moveState == CharaData.MOVE_STATE.GO_OUT)
        {
            // GO_OUT runs in two phases: a hop under gravity, then an accelerating flight until
            // the character leaves the bounds.
            this.transform.rotation = Quaternion.Euler(0.0f, 0.0f, Mathf.Sin(30.0f * this.swingTime) * 10.0f);
            if (this.startPower.y > 0.0f)
            {
                // Gravity is 330 per second squared; with a launch of 115 upward, the character
                // returns to the floor after about 2×115/330 ≈ 0.7 s.
                this.movePower.y -= (330.0f) * Time.deltaTime;
                if (this.floorPositionY > this.newPosition.y)
                {
                    this.newPosition.y = this.floorPositionY;
                    // Setting -1 ends the hop phase for good. movePower keeps the value it had at
                    // landing and is still added below.
                    this.startPower.y = -1.0f;
                }
            }
            else
            {
                this.newPosition += this.moveDirec * this.moveSpeed * Time.deltaTime;
                // Speed grows 1% per frame: starting from 200, sixty frames give about 200×1.01^60
                // ≈ 363.
                this.moveSpeed *= 1.01f;
                // The weave runs across the dominant axis of travel. Mostly horizontal flight
                // sways in y, otherwise it sways in x, at up to 100 units per second.
                if (Mathf.Abs(this.moveDirec.x) > Mathf.Abs(this.moveDirec.y))
                {       
                    this.newPosition.y += Mathf.Cos(this.moveTime * 5.0f) * 100.0f * Time.deltaTime;
                }
                else
                {
                    this.newPosition.x += Mathf.Cos(this.moveTime * 5.0f) * 100.0f * Time.deltaTime;
                }
                this.newPosition.y -= 10.0f * Time.deltaTime;
                this.moveTime += Time.deltaTime;
                // Leaving the box between CharaData.deadPointMin and deadPointMax destroys the
                // object.
                if (this.newPosition.y > CharaData.deadPointMax.y ||
                  this.newPosition.y < CharaData.deadPointMin.y || 
                  this.newPosition.x < CharaData.deadPointMin.x || 
                  this.newPosition.x > CharaData.deadPointMax.x)
                {
                    Destroy(this.gameObject);
                }
            }
            this.newPosition += this.movePower * Time.deltaTime;
            this.transform.position = this.newPosition;
            this.swingTime += Time.deltaTime;
        }
        //一定時間たったらカレーになる
        else if (!this.isKare && this.execManagerScript.GetElapseSecFromEnd() >= CharaCreateManager.kareChangeTime)
        {
            // This check is reached only outside GO_OUT, so a tapped character never turns kare.
            // Movement and rotation are reset before GakiCommon starts the kare motion.
            this.movePower = Vector3.zero;
            this.transform.rotation = Quaternion.identity;
            this.isKare = true;
            this.gakiCommonScript.InitKareMove();
            this.GetComponent<SpriteRenderer>().sprite = this.charaCreateManagerScript.GetKareSprite(this.myId);
        }
    }
    //通常の移動更新
    void UpdateNormalMove()
    {
        // Advances the walking state machine by changing newPosition, movePower and moveState;
        // Update applies movePower and writes the transform afterwards.
        switch (this.moveState)
        {
            case CharaData.MOVE_STATE.CREATE:
                this.GetComponent<SetCharaScale>().enabled = false;
                // The target comes from Start and the speed is 80–100. movePower is still zero
                // here, so MOVE's gravity pulls it below the floor, and the landing check then
                // launches the first hop.
                this.moveState = CharaData.MOVE_STATE.MOVE;
                this.moveSpeed = Random.Range(80.0f, 100.0f);
                this.GetComponent<SetCharaScale>().enabled = true;
                this.SetTextureDirec(this.movePoint.x - this.newPosition.x);
                break;
            case CharaData.MOVE_STATE.SET_MOVE_POINT:
                // A 1% chance per frame, so the wait lasts about 100 frames on average.
                if (Random.Range(0.0f, 100.0f) < 1.0f)
                {
                    this.movePoint = this.charaDataScript.GetMovePoint(this.isLeft)
                      + new Vector3(Random.Range(-20.0f, 20.0f), Random.Range(-20.0f, 20.0f), 0.0f);
                    this.moveSpeed = Random.Range(80.0f, 100.0f);
                    this.moveState = CharaData.MOVE_STATE.MOVE;
                    // The floor becomes the current y, and movePower.y = 100 starts the first hop
                    // at once.
                    this.floorPositionY = this.transform.position.y;
                    this.movePower.y = 100.0f;
                    this.SetTextureDirec(this.movePoint.x - this.newPosition.x);
                    // SetCharaScale gets one manual Update and is then disabled for the trip; MOVE
                    // enables it again on arrival.
                    this.GetComponent<SetCharaScale>().Update();
                    this.GetComponent<SetCharaScale>().enabled = false;
                }
                break;
            case CharaData.MOVE_STATE.MOVE:
                // Gravity of 400 against a launch of 100 gives hops lasting 2×100/400 = 0.5 s and
                // peaking 100²/(2×400) = 12.5 units above the floor, with a relaunch on each
                // landing.
                this.movePower.y -= (400.0f) * Time.deltaTime;
                if (this.floorPositionY > this.newPosition.y)
                {
                    this.newPosition.y = this.floorPositionY;
                    this.movePower.y = 100.0f;
                }
                // Only x is steered here: for a target at (50, 30) seen from the origin, moveDirec
                // becomes (1, 0). The y offset is left for ACTION_A.
                this.moveDirec = this.movePoint - this.newPosition; this.moveDirec.y = 0.0f; this.moveDirec.Normalize();
                this.newPosition += this.moveDirec * this.moveSpeed * Time.deltaTime;
                this.transform.rotation = Quaternion.Euler(0.0f, 0.0f, Mathf.Sin(30.0f * this.swingTime) * 10.0f);
                // Left-side targets are capped at x = 80.
                if (this.movePoint.x > 80.0f && this.isLeft)
                {
                    this.movePoint.x = 80.0f;
                }
                // Arrival is judged on x alone, within 5 units; zeroing movePower then stops the
                // hopping.
                if (Mathf.Abs(this.movePoint.x - this.newPosition.x) < 5.0f)
                {
                    this.moveState = CharaData.MOVE_STATE.ACTION_A;
                    this.transform.rotation = Quaternion.identity;
                    this.GetComponent<SetCharaScale>().enabled = true;
                    this.movePower = Vector3.zero;
                }
                break;
            case CharaData.MOVE_STATE.ACTION_A:
                // Second leg: the character moves straight up or down to the target's y.
                this.moveDirec = this.movePoint - this.newPosition; this.moveDirec.x = 0.0f; this.moveDirec.Normalize();
                this.newPosition += this.moveDirec * this.moveSpeed * Time.deltaTime;
                this.transform.rotation = Quaternion.Euler(0.0f, 0.0f, Mathf.Sin(30.0f * this.swingTime) * 10.0f);
                // On reaching that y there is an even chance of choosing a new point or starting
                // the ACTION_B pattern.
                if (Mathf.Abs(this.movePoint.y - this.newPosition.y) < 5.0f)
                {
                    this.transform.rotation = Quaternion.identity;
                    if (Random.Range(0.0f, 100.0f) < 50.0f)
                    {
                        this.moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
                    }
                    else
                    {
                        this.moveState = CharaData.MOVE_STATE.ACTION_B;
                        this.randomMove = false;
                        if (Random.Range(0.0f, 100.0f) < 50.0f)
                        {
                            this.randomMove = true;
                        }
                        this.moveTime = 0.0f;
                    }
                }
                break;
            case CharaData.MOVE_STATE.ACTION_B:
                this.transform.rotation = Quaternion.Euler(0.0f, 0.0f, Mathf.Sin(25.0f * this.swingTime) * 5.0f);
                // moveTimeRate runs from 0 to 1 over the two-second pattern. Below 0.3 or above
                // 0.9 it steps up, between 0.5 and 0.8 it steps down, and at 0.3–0.5, exactly 0.7
                // and 0.8–0.9 it pauses. For example, 0.4 s gives 0.2 (up), 1.2 s gives 0.6 (down)
                // and 0.8 s gives 0.4 (pause).
                float moveTimeRate = this.moveTime / 2.0f;
                // After 2 s the character stands still and leaves this state with a 2% chance per
                // frame.
                if (this.moveTime > 2.0f)
                {
                    this.transform.rotation = Quaternion.identity;
                    this.moveSpeed = 0.0f;
                    this.moveDirec = Vector3.zero;
                    if (Random.Range(0.0f, 100.0f) < 2.0f)
                    {
                        this.moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
                    }
                }
                else if (!this.randomMove)
                {
                    // Until the first pause, the speed is still the 80–100 that MOVE used.
                    if(moveTimeRate < 0.3f || moveTimeRate > 0.9f)
                    {
                        this.moveDirec = new Vector3(0.07f, 0.2f);
                    }
                    else if ((moveTimeRate > 0.5f && moveTimeRate < 0.7f) || 
                             (moveTimeRate > 0.7f && moveTimeRate < 0.8f))
                    {
                        this.moveDirec = new Vector3(-0.07f, -0.2f);
                    }
                    else
                    {
                        this.moveDirec = Vector3.zero;
                        this.transform.rotation = Quaternion.identity;
                        this.randomMove = false;
                        // The mirror flag is rerolled on every pause frame, so the last roll
                        // before the pause ends sets the direction of the following steps.
                        if (Random.Range(0.0f, 100.0f) < 50.0f)
                        {
                            this.randomMove = true;
                        }
                        this.moveSpeed = Random.Range(50.0f, 80.0f);
                    }
                }
                else
                {
                    // Same timing as above, with x mirrored.
                    if (moveTimeRate < 0.3f || moveTimeRate > 0.9f)
                    {
                        this.moveDirec = new Vector3(-0.07f, 0.2f);
                    }
                    else if ((moveTimeRate > 0.5f && moveTimeRate < 0.7f) || 
                             (moveTimeRate > 0.7f && moveTimeRate < 0.8f))
                    {
                        this.moveDirec = new Vector3(0.07f, -0.2f);

                    }
                    else
                    {
                        this.moveDirec = Vector3.zero;
                        this.transform.rotation = Quaternion.identity;
                        this.randomMove = false;
                        if (Random.Range(0.0f, 100.0f) < 50.0f)
                        {
                            this.randomMove = true;
                        }
                        this.moveSpeed = Random.Range(50.0f, 80.0f);
                    }
                }
                this.moveTime += Time.deltaTime;
                // Movement in this state goes only through newPosition; the sprite's facing is not
                // updated.
                this.newPosition += this.moveDirec * this.moveSpeed * Time.deltaTime;
                break;
        }
    }
    /// <summary>
    /// Unity calls this every frame the pointer is over the collider, so holding the left button
    /// counts as a tap. The GO_OUT check below lets it take effect once.
    /// </summary>
    void OnMouseOver()
    {
        if(this.gameManagerScript.GetGameState() == GameManager.GAME_STATE.TITLE)
        {
            return;
        }
        if (Input.GetMouseButton(0))
        {
            if (this.moveState == CharaData.MOVE_STATE.GO_OUT)
            {
                return;
            }
            if (!this.isKare)
            {
                GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_TAP);
            }
            else
            {
                GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_BAD);
            }
            ZukanManager zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
            // The first tap on an id records it in ZukanManager and raises a notice and a new mark
            // for it.
            if (!zukanManagerScript.IsGet(this.myId))
            {
                zukanManagerScript.SetIsGet(this.myId);
                ZukanDetailManager zukanDetailManagerScript = GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>();
                zukanDetailManagerScript.CreateNoticeObj(false);
                zukanDetailManagerScript.SetIsCreateNewMark(this.myId);
            }
            this.charaCreateManagerScript.AddTapNum(this.myId);
            GameObject.Find("GoodsCreateManager").GetComponent<GoodsCreateManager>().CreateJudge(this.transform.position);
            this.moveState = CharaData.MOVE_STATE.GO_OUT;
            // Each component is random in [-1, 1] and then capped at 0.4, and the result is not
            // normalized, so (0.9, -0.5) becomes (0.4, -0.5) and flight speed varies with the
            // vector's length.
            this.moveDirec = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0.0f);
            this.moveDirec.x = Mathf.Min(this.moveDirec.x, 0.4f);
            this.moveDirec.y = Mathf.Min(this.moveDirec.y, 0.4f);
            this.moveSpeed = Random.Range(200.0f, 230.0f);
            // A kare character drops a single coin flagged by SetKareCoin; otherwise
            // CharaCreateManager decides the coin count for this id.
            if (this.isKare)
            {
                GameObject kareCoin = GameObject.Instantiate(this.coinObj,
                                       this.transform.position, Quaternion.identity);
                kareCoin.GetComponent<Coin>().SetKareCoin();
            }
            else
            {
                for (int i = 0; i < charaCreateManagerScript.GetCreateCoinNum(this.myId); i++)
                {
                    GameObject.Instantiate(this.coinObj,
                                           this.transform.position, Quaternion.identity);
                }
            }
            this.movePower = Vector3.zero;
            this.transform.rotation = Quaternion.identity;
            // Launch for the GO_OUT hop: 100–130 upward and 100–130 sideways, with the side chosen
            // evenly.
            this.movePower.y = Random.Range(100.0f, 130.0f);
            this.movePower.x = Random.Range(100.0f, 130.0f);
            if (Random.Range(0.0f, 100.0f) < 50.0f)
            {
                this.movePower.x *= -1.0f;
            }
            // Copying the positive launch into startPower.y puts Update into the hop phase; the
            // floor is the y the previous Update stored.
            this.startPower.y = this.movePower.y;
            this.floorPositionY = this.newPosition.y;
            this.gakiCommonScript.TapCommon(this.isLeft);
            this.SetTextureDirec(this.moveDirec.x);
            this.GetComponent<SetCharaScale>().enabled = true;
        }
    }
    /// <summary>
    /// A negative x passes 1 to SetCharaScale; zero or positive passes -1.
    /// </summary>
    void SetTextureDirec(float DirecX)
    {
        if(DirecX < 0.0f)
        {
            this.GetComponent<SetCharaScale>().SetTextureDirec(1.0f);
        }
        else
        {
            this.GetComponent<SetCharaScale>().SetTextureDirec(-1.0f);
        }
    }
    /// <summary>
    /// Writes three PlayerPrefs ints under keys suffixed with saveIndex, so index 3 gives isLeft3,
    /// isKare3 and myId3, with booleans stored as 1 or 0. Position and state are not saved; the
    /// load path of SetInit scatters restored characters instead.
    /// </summary>
    public void Save(int saveIndex)
    {
        if (this.isLeft)
        {
            PlayerPrefs.SetInt("isLeft" + saveIndex.ToString(), 1);
        }
        else
        {
            PlayerPrefs.SetInt("isLeft" + saveIndex.ToString(), 0);
        }
        if (this.isKare)
        {
            PlayerPrefs.SetInt("isKare" + saveIndex.ToString(), 1);
        }
        else
        {
            PlayerPrefs.SetInt("isKare" + saveIndex.ToString(), 0);
        }
        PlayerPrefs.SetInt("myId" + saveIndex.ToString(), this.myId);
    }
    /// <summary>
    /// Puts the character straight into the kare state. GakiCommon is fetched if SetInit has not
    /// cached it yet, and CharaCreateManager is looked up by name because the cached field is
    /// filled only in Start.
    /// </summary>
    public void OnIsKare()
    {
        if (this.gakiCommonScript == null)
        {
            this.gakiCommonScript = this.GetComponent<GakiCommon>();
        }
        this.isKare = true;
        this.gakiCommonScript.InitKareMove();
        this.GetComponent<SpriteRenderer>().sprite = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>().GetKareSprite(this.myId);
    }
}
