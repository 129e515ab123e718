/*
 * Runs one tappable character as a per-frame state machine driven by Update and UpdateNormalMove.
 * The spawner must call SetScreenPoint, optionally SetIsLoad, then SetInit before Start runs,
 * because both of those methods branch on isLoad and isLeft. A new character is launched toward a
 * create point and spins down to the floor. It then loops through picking a random move point,
 * weaving toward it and hopping twice in place. After the shared elapsed time reaches
 * CharaCreateManager.kareChangeTime, GakiCommon takes over its movement. A click plays a sound,
 * drops coins and flings it until it leaves the dead-zone rectangle and is destroyed.
 */
using System;
using UnityEngine;

public class Bahha : MonoBehaviour
{
    /// <summary>
    /// Current step of the state machine. It starts as CREATE, the enum's first value, so a new
    /// character plays the launch-and-spin intro unless SetInit moves a loaded one straight to
    /// SET_MOVE_POINT.
    /// </summary>
    private CharaData.MOVE_STATE moveState;
    private Vector3 moveDirec = Vector3.zero;

    /// <summary>
    /// Velocity in units per second. Update adds it to the position each frame after the state
    /// logic has run, so any state that changes it also changes the drift.
    /// </summary>
    private Vector3 movePower = Vector3.zero;

    private float moveSpeed;

    /// <summary>
    /// Only y is used, in ACTION_A. A positive value means the first hop is in the air. It is set
    /// to -1 once the second hop starts, so the next landing ends the hop action.
    /// </summary>
    private Vector3 startPower = Vector3.zero;

    /// <summary>
    /// Target position: the create point during CREATE, then a jittered move point chosen in
    /// SET_MOVE_POINT.
    /// </summary>
    private Vector3 movePoint = Vector3.zero;
    /// <summary>
    /// Working position for one frame. It is copied from transform at the start of Update, adjusted
    /// by the state logic and movePower, then written back.
    /// </summary>
    private Vector3 newPosition = Vector3.zero;
    /// <summary>
    /// Height that counts as the ground for landing checks. It starts as the spawn height and is
    /// reset to the current height when a hop begins.
    /// </summary>
    private float floorPositionY;
    /// <summary>
    /// Spin rate in degrees per second around the y axis. It decays by 2% per frame in CREATE,
    /// grows by 4% per frame in GO_OUT, and is reset to 2200 for the hop and to 300 on a tap.
    /// </summary>
    private float rotationSpeed = 2000.0f;

    private float moveTime;
    /// <summary>
    /// Running time used as the phase of the z-axis wobble while moving. It only advances while the
    /// character is moving normally or flying out.
    /// </summary>
    private float swingTime;

    public GameObject coinObj;
    private CharaData charaDataScript;

    private int myId;
    private bool isLeft;
    private bool isRotationDirec;
    private GakiCommon gakiCommonScript;
    private bool isKare;
    private ExecManager execManagerScript;
    private CharaCreateManager charaCreateManagerScript;
    /// <summary>
    /// Accumulated y-axis spin angle in degrees. Each spinning state adds rotationSpeed times
    /// deltaTime to it, and it is zeroed whenever a new spin starts.
    /// </summary>
    private float rotationCount;

    private bool isLoad;
    private GameManager gameManagerScript;


    /// <summary>
    /// Marks the character as restored from a save. This must happen before SetInit and Start,
    /// which then skip the random launch and start directly at SET_MOVE_POINT.
    /// </summary>
    public void SetIsLoad()
    {
        isLoad = true;
    }


    /// <summary>
    /// Caches the managers by scene object name. The GameObject.Find lookups fail if any of those
    /// objects is missing.
    /// </summary>
    void Start()
    {
        gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();

        charaDataScript = GameObject.Find("CharaData").GetComponent<CharaData>();
        execManagerScript = GameObject.Find("ExecManager").GetComponent<ExecManager>();
        charaCreateManagerScript = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>();

        if (!isLoad)
        {
            // The launch target is a random create point on this character's side, jittered by up
            // to ±20 units (randomMoveRange) on x and y.
            movePoint = charaDataScript.GetCreatePoint(isLeft) + new Vector3(
                          UnityEngine.Random.Range
                      (-CharaData.randomMoveRange, CharaData.randomMoveRange),
                          UnityEngine.Random.Range
                      (-CharaData.randomMoveRange, CharaData.randomMoveRange), 0.0f);

            floorPositionY = transform.position.y;

            // Up to 680 units per second upward, against 1500 per second squared of gravity in
            // CREATE. For example, with y = 665 the peak comes after about 0.44 s.
            movePower = new Vector3(UnityEngine.Random.Range
                        (180.0f, 210.0f), UnityEngine.Random.Range(650.0f, 680.0f), 0.0f);

            // Aims the horizontal launch at the target. For example, movePoint.x = 100 with the
            // character at x = 300 gives -200, so a drawn 195 becomes -195.
            if ((movePoint.x - transform.position.x) < 0.0f)
            {
                movePower.x *= -1.0f;
            }

            SetTextureDirec(movePower.x);
        }
    }


    public void SetScreenPoint(bool setState)
    {
        isLeft = setState;
    }


    /// <summary>
    /// Gets GakiCommon, sets the sprite for setId from ZukanManager, and places the character. A
    /// new right-side character starts at x 300–310 or, half the time, 780–850. A new left-side
    /// character starts at x 150–250, mirrored to negative x half the time. A loaded character gets
    /// a random spot inside its side's area instead.
    /// </summary>
    public void SetInit(int setId)
    {
        gakiCommonScript = GetComponent<GakiCommon>();

        myId = setId;
        GetComponent<SpriteRenderer>().sprite =
            GameObject.Find("ZukanManager").GetComponent<ZukanManager>().
            GetSprite(setId);


        Vector3 initPoint = Vector3.zero;

        if (!isLoad)
        {
            if (!isLeft)
            {
                initPoint = new Vector3(UnityEngine.Random.Range(300.0f, 310.0f),
                                        UnityEngine.Random.Range(60.0f, 80.0f), 0.0f);

                // The integer Random.Range excludes 100, so values 0–49 pass out of 0–99: an even
                // split.
                if (UnityEngine.Random.Range(0, 100) < 50)
                {
                    initPoint.x = UnityEngine.Random.Range(780.0f, 850.0f);
                }
            }
            else
            {
                initPoint = new Vector3(UnityEngine.Random.Range(150.0f, 250.0f),
                                        UnityEngine.Random.Range(80.0f, 100.0f), 0.0f);

                if (UnityEngine.Random.Range(0, 100) < 50)
                {
                    initPoint.x *= -1.0f;
                }
            }
        }
        else
        {
            if (!isLeft)
            {
                initPoint = new Vector3(UnityEngine.Random.Range(365, 675.0f),
                                        UnityEngine.Random.Range(-30.0f, 60.0f), 0.0f);
            }
            else
            {
                initPoint = new Vector3(UnityEngine.Random.Range(-85.0f, 85.0f),
                                        UnityEngine.Random.Range(-123.0f, 59.0f), 0.0f);
            }

            moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
        }

        transform.position = initPoint;
    }



    /// <summary>
    /// Each frame runs either the normal movement or, once the character is kare and not flying
    /// out, GakiCommon's update. The exit flight and the kare timer check are mutually exclusive,
    /// so a tapped character never turns kare.
    /// </summary>
    void Update()
    {
        newPosition = transform.position;

        if (!isKare && moveState != CharaData.MOVE_STATE.GO_OUT)
        {
            UpdateNormalMove();

            newPosition += movePower * Time.deltaTime;
            transform.position = newPosition;

            swingTime += Time.deltaTime;
        }
        else
        {
            if (moveState != CharaData.MOVE_STATE.GO_OUT)
            {
                gakiCommonScript.SetKareMoveUpdate();
            }
        }

        if (moveState == CharaData.MOVE_STATE.GO_OUT)
        {
            // Acceleration upward at 450 units per second squared. The tap's downward start of
            // -250 to -300 therefore reverses after about 0.6 s (275 / 450 ≈ 0.61), and the
            // character then rises.
            movePower.y += 450.0f * Time.deltaTime;

            transform.rotation = Quaternion.Euler(0.0f, rotationCount, 0.0f);
            rotationCount += rotationSpeed * Time.deltaTime;
            // Grows by 4% per frame rather than per second. At 60 fps the spin rate roughly
            // multiplies by 10 every second.
            rotationSpeed *= 1.04f;


            newPosition += movePower * Time.deltaTime;
            transform.position = newPosition;


            swingTime += Time.deltaTime;


            // Destroyed once outside the rectangle from (-360, -600) to (1000, 650).
            if (newPosition.y > CharaData.deadPointMax.y ||
                newPosition.y < CharaData.deadPointMin.y ||
                newPosition.x < CharaData.deadPointMin.x ||
                newPosition.x > CharaData.deadPointMax.x)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            // Runs once, because setting isKare makes the condition fail afterwards. Zeroing
            // movePower and the rotation means GakiCommon starts from a still, upright character.
            if (!isKare && execManagerScript.GetElapseSecFromEnd() >= CharaCreateManager.kareChangeTime)
            {
                movePower = Vector3.zero;
                transform.rotation = Quaternion.identity;
                isKare = true;

                gakiCommonScript.InitKareMove();

                GetComponent<SpriteRenderer>().sprite =
                    charaCreateManagerScript.GetKareSprite(myId);
            }
        }
    }


    /// <summary>
    /// Changes newPosition, movePower and the rotation for the current state. Update then adds
    /// movePower to the result. Clamps and zeroing done here therefore hold for this frame's final
    /// position.
    /// </summary>
    private void UpdateNormalMove()
    {
        switch (moveState)
        {
            //作成中
            case CharaData.MOVE_STATE.CREATE:

                // SetCharaScale is turned off while the character spins and turned back on when
                // the intro ends.
                GetComponent<SetCharaScale>().enabled = false;

                transform.rotation = Quaternion.Euler(0.0f, rotationCount, 0.0f);
                rotationCount += rotationSpeed * Time.deltaTime;
                // The intro ends when the spin drops below 10 degrees per second. From 2000 that
                // takes n frames where 0.98^n < 0.005, about 263 frames, or roughly 4.4 s at 60
                // fps.
                rotationSpeed *= 0.98f;

                movePower.y -= 1500.0f * Time.deltaTime;

                // Landing on the floor stops all motion, but the spin goes on until rotationSpeed
                // has decayed.
                if (newPosition.y < floorPositionY)
                {
                    newPosition.y = floorPositionY;
                    movePower = Vector3.zero;
                }

                if (rotationSpeed < 10.0f)
                {
                    moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
                    GetComponent<SetCharaScale>().enabled = true;
                    transform.rotation = Quaternion.identity;
                    newPosition.y = floorPositionY;
                    movePower = Vector3.zero;
                }
                break;
            //目的地選定
            case CharaData.MOVE_STATE.SET_MOVE_POINT:

                // A 1% chance each frame, so the character waits about 100 frames on average,
                // roughly 1.7 s at 60 fps.
                if (UnityEngine.Random.Range(0.0f, 100.0f) < 1.0f)
                {
                    movePoint = charaDataScript.GetMovePoint(isLeft) + new Vector3(
                                    UnityEngine.Random.Range
                                    (-CharaData.randomMoveRange, CharaData.randomMoveRange),
                                    UnityEngine.Random.Range
                                    (-CharaData.randomMoveRange, CharaData.randomMoveRange), 0.0f);

                    moveSpeed = UnityEngine.Random.Range(100.0f, 130.0f);

                    moveState = CharaData.MOVE_STATE.MOVE;

                    SetTextureDirec(movePoint.x - newPosition.x);

                    isRotationDirec = false;

                    if (UnityEngine.Random.Range(0.0f, 100.0f) < 50.0f)
                    {
                        isRotationDirec = true;
                    }
                }

                break;
            case CharaData.MOVE_STATE.MOVE:

                // Heads for the target plus a 10-unit circular offset that turns with moveTime, so
                // the path weaves. isRotationDirec swaps sin and cos, which reverses the direction
                // of the circle. The direction is normalized, so the step is always moveSpeed
                // times deltaTime.
                if (isRotationDirec)
                {
                    Vector3 vecNomalize = new Vector3(movePoint.x - newPosition.x +
                                                      Mathf.Sin(moveTime * 2.0f) * 10.0f,
                                                      movePoint.y - newPosition.y +
                                                      Mathf.Cos(moveTime * 2.0f) * 10.0f);
                    vecNomalize.Normalize();

                    newPosition += vecNomalize * moveSpeed * Time.deltaTime;
                }
                else
                {
                    Vector3 vecNomalize = new Vector3(movePoint.x - newPosition.x +
                                                      Mathf.Cos(moveTime * 2.0f) * 10.0f,
                                                      movePoint.y - newPosition.y +
                                                      Mathf.Sin(moveTime * 2.0f) * 10.0f);
                    vecNomalize.Normalize();

                    newPosition += vecNomalize * moveSpeed * Time.deltaTime;
                }

                // Tilts ±5 degrees around z, at 8 radians per second of swingTime.
                transform.rotation = Quaternion.Euler(0.0f, 0.0f, Mathf.Sin(8.0f * swingTime) * 5.0f);

                moveTime += Time.deltaTime;

                //目的地に着いたら
                if (Vector3.Distance(newPosition, movePoint) < 10.0f)
                {
                    moveState = CharaData.MOVE_STATE.ACTION_A;
                    transform.rotation = Quaternion.identity;

                    moveTime = 0.0f;
                    movePower.y = UnityEngine.Random.Range(230.0f, 250.0f);
                    startPower.y = movePower.y;

                    // This is the position at the start of this frame, so the hops land where the
                    // character arrived.
                    floorPositionY = transform.position.y;

                    rotationSpeed = 2200.0f;
                    rotationCount = 0.0f;
                    GetComponent<SetCharaScale>().enabled = false;
                }
                break;
            case CharaData.MOVE_STATE.ACTION_A:

                transform.rotation = Quaternion.Euler(0.0f, rotationCount, 0.0f);
                rotationCount += rotationSpeed * Time.deltaTime;

                movePower.y -= 500.0f * Time.deltaTime;

                // The first landing relaunches with a new kick for a second hop. The second
                // landing returns the character to choosing a move point, upright and with scaling
                // back on.
                if (floorPositionY > newPosition.y)
                {
                    //上方向に出切りたら
                    if (startPower.y > 0.0f)
                    {
                        newPosition.y = floorPositionY;
                        movePower.y = UnityEngine.Random.Range(230.0f, 250.0f);

                        startPower.y = -1.0f;
                    }
                    else
                    {
                        moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
                        movePower.y = 0.0f;

                        transform.rotation = Quaternion.identity;

                        GetComponent<SetCharaScale>().enabled = true;
                    }
                }
                break;
        }
    }


    /// <summary>
    /// Ignored on the title screen. Otherwise, holding the left button over the character fires
    /// once, because the state changes to GO_OUT and blocks repeats. The tap plays a sound that
    /// depends on isKare, records a first catch in ZukanManager, counts the tap, asks
    /// GoodsCreateManager to judge at this position, and spawns coins.
    /// </summary>
    void OnMouseOver()
    {
        if (gameManagerScript.GetGameState() == GameManager.GAME_STATE.TITLE)
        {
            return;
        }


        //クリックしたら
        if (Input.GetMouseButton(0))
        {
            if (moveState != CharaData.MOVE_STATE.GO_OUT)
            {
                if (!isKare)
                {
                    GameObject.Find("SoundManager").GetComponent<SoundManager>().
                    PlaySE(SoundManager.SE.GAKI_TAP);
                }
                else
                {
                    GameObject.Find("SoundManager").GetComponent<SoundManager>().
                    PlaySE(SoundManager.SE.GAKI_BAD);
                }

                ZukanManager zukanManagerScript =
                    GameObject.Find("ZukanManager").GetComponent<ZukanManager>();

                //初めて取得したら
                if (!zukanManagerScript.IsGet(myId))
                {
                    zukanManagerScript.SetIsGet(myId);

                    ZukanDetailManager zukanDetailManagerScript =
                        GameObject.Find("ZukanDetailManager").
                        GetComponent<ZukanDetailManager>();

                    zukanDetailManagerScript.CreateNoticeObj(false);
                    zukanDetailManagerScript.SetIsCreateNewMark(myId);
                }

                charaCreateManagerScript.AddTapNum(myId);

                GameObject.Find("GoodsCreateManager").
                GetComponent<GoodsCreateManager>().CreateJudge(transform.position);


                moveState = CharaData.MOVE_STATE.GO_OUT;
                // Each component is drawn from -1 to 1 and then capped at 0.4. Here only the sign
                // of x matters, because it chooses the facing.
                moveDirec =
                    new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f),
                                UnityEngine.Random.Range(-1.0f, 1.0f), 0.0f);
                moveDirec.x = Mathf.Min(moveDirec.x, 0.4f);
                moveDirec.y = Mathf.Min(moveDirec.y, 0.4f);

                moveSpeed = UnityEngine.Random.Range(200.0f, 300.0f);

                if (!isKare)
                {
                    // A normal character drops the per-id coin count from CharaCreateManager. A
                    // kare character drops a single coin marked with SetKareCoin.
                    for (int count = 0; count < charaCreateManagerScript.
                            GetCreateCoinNum(myId); count++)
                    {
                        Instantiate(coinObj, transform.position, Quaternion.identity);
                    }
                }
                else
                {
                    GameObject coinIns = Instantiate
                                       (coinObj, transform.position, Quaternion.identity);
                    coinIns.GetComponent<Coin>().SetKareCoin();
                }

                movePower.y = UnityEngine.Random.Range(-300.0f, -250.0f);
                movePower.x = UnityEngine.Random.Range(100.0f, 200.0f);

                // Flips the horizontal fling to the left half the time.
                if (UnityEngine.Random.Range(0.0f, 100.0f) < 50.0f)
                {
                    movePower.x *= -1.0f;
                }

                transform.rotation = Quaternion.identity;

                gakiCommonScript.TapCommon(isLeft);

                // Enables SetCharaScale just long enough to run its Update once with the new
                // facing. It is then disabled again for the rest of the exit.
                GetComponent<SetCharaScale>().enabled = true;
                SetTextureDirec(moveDirec.x);
                GetComponent<SetCharaScale>().Update();
                GetComponent<SetCharaScale>().enabled = false;

                rotationSpeed = 300.0f;
                rotationCount = 0.0f;
            }
        }
    }


    private void SetTextureDirec(float DirecX)
    {
        if (DirecX < 0.0f)
        {
            GetComponent<SetCharaScale>().SetTextureDirec(1.0f);
        }
        else
        {
            GetComponent<SetCharaScale>().SetTextureDirec(-1.0f);
        }
    }


    /// <summary>
    /// Writes only the side, the kare flag and the id. The keys are the field name plus the index,
    /// so index 3 gives isLeft3, isKare3 and myId3, with booleans stored as 1 or 0. Position and
    /// state are not stored, and a loaded character is placed randomly by SetInit.
    /// </summary>
    public void Save(int saveIndex)
    {
        if (isLeft)
        {
            PlayerPrefs.SetInt("isLeft" + saveIndex.ToString(), 1);
        }
        else
        {
            PlayerPrefs.SetInt("isLeft" + saveIndex.ToString(), 0);
        }

        if (isKare)
        {
            PlayerPrefs.SetInt("isKare" + saveIndex.ToString(), 1);
        }
        else
        {
            PlayerPrefs.SetInt("isKare" + saveIndex.ToString(), 0);
        }

        PlayerPrefs.SetInt("myId" + saveIndex.ToString(), myId);
    }


    /// <summary>
    /// Forces the kare state at once, without waiting for the timer. It does its own lookups so it
    /// works before SetInit or Start has cached them.
    /// </summary>
    public void OnIsKare()
    {
        if (gakiCommonScript == null)
        {
            gakiCommonScript = GetComponent<GakiCommon>();
        }

        isKare = true;
        gakiCommonScript.InitKareMove();
        GetComponent<SpriteRenderer>().sprite =
            GameObject.Find("CharaCreateManager").
            GetComponent<CharaCreateManager>().GetKareSprite(myId);

    }
}
