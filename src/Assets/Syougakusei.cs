/*
 * Drives one tappable character sprite from spawn to removal. SetScreenPoint, SetIsLoad and
 * SetInit set the side, the load flag, the id and the start position, and Start looks up the scene
 * managers and, for a new spawn, sets up a jump toward a creation point. Update then runs a state
 * machine each frame: CREATE bounces and tumbles, CREATE_ACTION wobbles and stands up,
 * SET_MOVE_POINT idles and MOVE walks to a point. A tap switches to GO_OUT, which bounces, drifts
 * away and destroys the object outside the CharaData dead bounds. After the ExecManager timer
 * passes kareChangeTime, the sprite changes and GakiCommon takes over movement.
 */
using UnityEngine;
using UnityEngine.UI;

public class Syougakusei : MonoBehaviour
{
    /// <summary>
    /// SetInit sets SET_MOVE_POINT for loaded characters; otherwise this keeps its default value
    /// until UpdateNormalMove or OnMouseOver changes it.
    /// </summary>
    CharaData.MOVE_STATE moveState;

    Vector3 moveDirec = Vector3.zero;
    /// <summary>
    /// Velocity added to the position every frame in Update, on top of any movement from the
    /// current state. It carries the entrance and tap bounces and is zero while walking.
    /// </summary>
    Vector3 movePower = Vector3.zero;
    /// <summary>
    /// Launch velocity kept for bounces: each floor contact damps it (x by 0.7, y by 0.8) and
    /// copies it back into movePower.
    /// </summary>
    Vector3 startPower = Vector3.zero;

    float moveSpeed;
    /// <summary>
    /// Ground line for bounces. Start takes it from the spawn height, and it moves to wherever the
    /// character stops walking or is tapped.
    /// </summary>
    float floorPositionY;

    /// <summary>
    /// Target for the MOVE state, taken from CharaData plus up to 20 units of jitter on each axis.
    /// </summary>
    Vector3 movePoint = Vector3.zero;

    /// <summary>
    /// Seconds spent in the current timed phase (the CREATE_ACTION timeline, the MOVE loop, the
    /// GO_OUT sway); reset to 0 when MOVE or CREATE_ACTION finishes.
    /// </summary>
    float moveTime;
    /// <summary>
    /// Never reset. It drives the sine rotation sway while walking and while leaving.
    /// </summary>
    float swingTime;

    public GameObject coinObj;

    CharaData charaDataScript;

    int myId;
    /// <summary>
    /// Screen side set by SetScreenPoint. It selects the spawn ranges and the CharaData points, and
    /// Save stores it.
    /// </summary>
    bool isLeft;

    Vector3 newPosition = Vector3.zero;

    /// <summary>
    /// Chooses which way the MOVE path loops around its target.
    /// </summary>
    bool isRotationDirec;

    /// <summary>
    /// Z angle in degrees for the tumble. It goes positive when the target lies left of the spawn
    /// point and negative when it lies right, and it must come back to exactly 0 before walking
    /// starts.
    /// </summary>
    float rotationCount;

    GakiCommon gakiCommonScript;

    /// <summary>
    /// Once true, normal movement stops and GakiCommon moves the character until it is tapped. Set
    /// either by the timer in Update or by OnIsKare.
    /// </summary>
    bool isKare;

    ExecManager execManagerScript;

    CharaCreateManager charaCreateManagerScript;

    /// <summary>
    /// Counts floor contacts during the entrance. The first contact adds a counter-roll and the
    /// third ends the bouncing.
    /// </summary>
    float boundCount;

    /// <summary>
    /// Gravity for the entrance arc, drawn once per spawn from 380 to 420 units per second squared.
    /// </summary>
    float addGravity;

    /// <summary>
    /// Timer that re-rolls randomMove every 0.2 s during the stand-up phase.
    /// </summary>
    float moveCount;

    /// <summary>
    /// During the stand-up phase, true makes the character tip further over instead of righting
    /// itself.
    /// </summary>
    bool randomMove;

    /// <summary>
    /// True when the creation target lies right of the spawn point. It sets the sign of the launch
    /// velocity and of every tumble rotation.
    /// </summary>
    bool createPositionRight;

    /// <summary>
    /// Set for characters restored from a save. Start and SetInit both read it, so SetIsLoad must
    /// be called before either; it skips the entrance.
    /// </summary>
    bool isLoad;

    GameManager gameManagerScript;

    public void SetIsLoad()
    {
        isLoad = true;
    }

    /// <summary>
    /// Looks up the scene managers by object name. For a new spawn it also aims the entrance jump
    /// at the creation point and rolls its random parameters.
    /// </summary>
    void Start()
    {
        gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();
        charaDataScript = GameObject.Find("CharaData").GetComponent<CharaData>();
        execManagerScript = GameObject.Find("ExecManager").GetComponent<ExecManager>();
        charaCreateManagerScript = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>();

        if (!isLoad)
        {
            movePoint = charaDataScript.GetCreatePoint(isLeft) + new Vector3(Random.Range(-20f, 20f), Random.Range(-20f, 20f), 0f);

            // Launch velocity: x is 100 to 130 toward the target and y is 200 to 250 upward.
            // CREATE then pulls y down by addGravity each second.
            movePower = new Vector3(Random.Range(100f, 130f), Random.Range(200f, 250f), 0f);

            createPositionRight = true;
            // The sign of the horizontal gap sets both the launch side and the facing. A target
            // directly above the spawn counts as right.
            if (movePoint.x - transform.position.x < 0f)
            {
                createPositionRight = false;
                movePower.x *= -1f;
            }

            // Kept so each floor contact can relaunch with a damped copy.
            startPower = movePower;

            SetTextureDirec(movePower.x);

            randomMove = false;
            // 50% starting value; CREATE_ACTION rolls it again every 0.2 s.
            if (Random.Range(0f, 100f) < 50f)
            {
                randomMove = true;
            }

            addGravity = Random.Range(380f, 420f);
        }

        // Entrance bounces land back at this height.
        floorPositionY = transform.position.y;
    }

    /// <summary>
    /// Must run before SetInit and Start, which read isLeft.
    /// </summary>
    public void SetScreenPoint(bool setState)
    {
        isLeft = setState;
    }

    /// <summary>
    /// Takes the sprite for setId from ZukanManager and places the character. A new spawn starts in
    /// one of the side's spawn bands; a loaded one is scattered over a wider range and starts idle.
    /// </summary>
    public void SetInit(int setId)
    {
        gakiCommonScript = GetComponent<GakiCommon>();

        myId = setId;

        GetComponent<SpriteRenderer>().sprite = GameObject.Find("ZukanManager").GetComponent<ZukanManager>().GetSprite(setId);

        Vector3 initPos = Vector3.zero;
        if (!isLoad)
        {
            if (!isLeft)
            {
                initPos = new Vector3(Random.Range(300f, 310f), Random.Range(60f, 80f), 0f);
                // The int overload of Random.Range excludes 100, so the values 0 to 49 give an
                // exact 50% chance of the far band.
                if (Random.Range(0, 100) < 50)
                {
                    initPos.x = Random.Range(780f, 850f);
                }
            }
            else
            {
                initPos = new Vector3(Random.Range(150f, 250f), Random.Range(80f, 100f), 0f);
                if (Random.Range(0, 100) < 50)
                {
                    // Mirrors to the negative range, for example 200 becomes -200.
                    initPos.x *= -1f;
                }
            }
        }
        else
        {
            if(!isLeft)
            {
                initPos = new Vector3(Random.Range(365f, 675f), Random.Range(-30f, 60f), 0f);
            }
            else
            {
                initPos = new Vector3(Random.Range(-85f, 85f), Random.Range(-123, 59f), 0f);
            }
           
            // Loaded characters skip the entrance and start by waiting for a move point.
            moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
        }

        transform.position = initPos;
    }

    /// <summary>
    /// The state code edits a copy of the position, which is written back once per branch. Normal
    /// movement runs only while the character is neither kare nor leaving.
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
        else if (moveState != CharaData.MOVE_STATE.GO_OUT)
        {
            // Kare characters that have not been tapped are moved by GakiCommon instead.
            gakiCommonScript.SetKareMoveUpdate();
        }

        //外へ行く
        if (moveState == CharaData.MOVE_STATE.GO_OUT)
        {
            // After a tap, startPower.y is 200 to 250, so the character first bounces in place.
            // Once the bounces die out, startPower is zero and the drift branch runs.
            if (startPower.y > 0f)
            {
                transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Sin(10f * swingTime) * 15f);

                movePower.y -= 600f * Time.deltaTime;

                // Each contact keeps 80% of the upward launch: 250 → 200 → 160 → 128 → 102.4 →
                // 81.9 → 65.5. A 250 launch therefore lands six times before it falls under 70; a
                // 200 launch lands five times.
                if (newPosition.y < floorPositionY)
                {
                    startPower.x *= 0.7f;
                    startPower.y *= 0.8f;
                    movePower = startPower;
                    newPosition.y = floorPositionY;

                    if (startPower.y < 70f)
                    {
                        movePower.x *= 0.9f;
                        // Zeroing both vectors makes the next frame take the drift branch.
                        movePower = Vector3.zero;
                        startPower = Vector3.zero;
                    }
                }
            }
            else
            {
                transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Sin(20f * swingTime) * 15f);

                GetComponent<SetCharaScale>().enabled = true;

                // Speed compounds by 3% each frame. Starting from 20, after 60 frames it is 20 ×
                // 1.03^60 ≈ 118.
                newPosition += moveDirec * moveSpeed * Time.deltaTime;
                moveSpeed *= 1.03f;

                // The sway runs across the main direction of travel: mostly horizontal exits bob
                // vertically, and mostly vertical exits sway sideways.
                if (Mathf.Abs(moveDirec.x) > Mathf.Abs(moveDirec.y))
                {
                    newPosition.y += Mathf.Cos(moveTime * 5f) * 50 * Time.deltaTime;
                }
                else
                {
                    newPosition.x += Mathf.Cos(moveTime * 5f) * 50 * Time.deltaTime;
                }

                newPosition.y -= 10f * Time.deltaTime;

                moveTime += Time.deltaTime;
            }

            // In the bounce phase movePower does the moving; in the drift phase it is zero.
            newPosition += movePower * Time.deltaTime;
            transform.position = newPosition;
            swingTime += Time.deltaTime;

            // Leaving the CharaData dead rectangle destroys the object. This is the only place
            // this class removes it.
            if (newPosition.y > CharaData.deadPointMax.y
               || newPosition.y < CharaData.deadPointMin.y
               || newPosition.x < CharaData.deadPointMin.x
               || newPosition.x > CharaData.deadPointMax.x)
            {
                Destroy(gameObject);
            }

        }
        else if (!isKare)
        {
            //50400
            if (execManagerScript.GetElapseSecFromEnd() >= CharaCreateManager.kareChangeTime)
            {
                // Turning kare clears the velocity and tilt, hands movement to GakiCommon and
                // swaps in the kare sprite for myId.
                movePower = Vector3.zero;
                transform.rotation = Quaternion.identity;
                isKare = true;
                gakiCommonScript.InitKareMove();
                GetComponent<SpriteRenderer>().sprite = charaCreateManagerScript.GetKareSprite(myId);
            }
        }
    }

    /// <summary>
    /// Advances the pre-tap state machine by one frame, editing newPosition, movePower and
    /// rotation. Update adds movePower afterwards and writes the position back.
    /// </summary>
    void UpdateNormalMove()
    {
        switch (moveState)
        {
            case CharaData.MOVE_STATE.CREATE:
                {
                    // Scaling stays off during the entrance tumble and is turned back on when the
                    // character stands up.
                    GetComponent<SetCharaScale>().enabled = false;

                    transform.rotation = Quaternion.Euler(0f, 0f, rotationCount);

                    movePower.y -= addGravity * Time.deltaTime;

                    // During the first two flights the character rolls 2 degrees per frame, capped
                    // at ±90. After that, the horizontal launch speed decays by 10% per frame.
                    if (boundCount < 2f)
                    {
                        if (!createPositionRight)
                        {
                            rotationCount += 2f;
                            if (rotationCount > 90f)
                            {
                                rotationCount = 90f;
                            }
                        }
                        else
                        {
                            rotationCount -= 2f;
                            if (rotationCount < -90f)
                            {
                                rotationCount = -90f;
                            }
                        }
                    }
                    else
                    {
                        startPower.x *= 0.9f;
                    }

                    if (newPosition.y < floorPositionY)
                    {
                        // The first impact rolls it back 10 degrees against its tumble.
                        if (boundCount == 0f)
                        {
                            if (!createPositionRight)
                            {
                                rotationCount -= 10f;
                            }
                            else
                            {
                                rotationCount += 10f;
                            }
                        }

                        // Trace for a y of 250: the first contact relaunches at 200, the second at
                        // 160, and the third sets y to 0. That value is below 1 and starts
                        // CREATE_ACTION, so the entrance always ends on the third floor contact.
                        if (boundCount < 2f)
                        {
                            startPower.x *= 0.7f;
                            startPower.y *= 0.8f;
                            movePower = startPower;
                        }
                        else
                        {
                            startPower.y = 0f;
                        }
                        newPosition.y = floorPositionY;

                        boundCount++;

                        if (startPower.y < 1f)
                        {
                            moveState = CharaData.MOVE_STATE.CREATE_ACTION;
                            movePower = Vector3.zero;
                        }
                    }
                }
                break;
            // Timeline on moveTime while lying at the tumble angle: it jiggles during 1.5 to 2 s
            // and 2.5 to 3 s, tries to get up during 3.5 to 5 s, and rights itself after 5 s.
            case CharaData.MOVE_STATE.CREATE_ACTION:
                transform.rotation = Quaternion.Euler(0f, 0f, rotationCount);

                if ((moveTime > 1.5f && moveTime < 2f) || (moveTime > 2.5f && moveTime < 3f))
                {
                    // Adds a fast oscillation of up to 2 degrees per frame.
                    rotationCount += Mathf.Sin(moveTime * 30f) * 2f;
                }
                else if (moveTime > 3.5f && moveTime < 5f && Mathf.Abs(rotationCount) > 5)
                {
                    // Every 0.2 s a coin flip chooses between righting itself (40°/s toward 0) and
                    // tipping further (20°/s toward ±90). This branch is skipped while the angle
                    // is within 5 degrees of upright.
                    if(moveCount>0.2f)
                    {
                        randomMove = false;
                        if (Random.Range(0f, 100f) < 50f)
                        {
                            randomMove = true;
                        }
                        moveCount = 0f;
                    }
                    moveCount += Time.deltaTime;

                    if (!createPositionRight)
                    {
                        if (!randomMove)
                        {
                            rotationCount -= 40f * Time.deltaTime;
                        }
                        else if (rotationCount < 90f)
                        {
                            rotationCount += 20f * Time.deltaTime;
                        }

                        // The clamp keeps the roll from passing upright.
                        if (rotationCount < 0f)
                        {
                            rotationCount = 0f;
                        }
                    }
                    else
                    {
                        if (!randomMove)
                        {
                            rotationCount += 40f * Time.deltaTime;
                        }
                        else if (rotationCount > -90f)
                        {
                            rotationCount -= 20f * Time.deltaTime;
                        }

                        if (rotationCount > 0f)
                        {
                            rotationCount = 0f;
                        }
                    }
                }
                else if (moveTime > 5f)
                {
                    // After 5 s the character rights itself at 40°/s. The clamp lands on exactly
                    // 0, which the equality test below relies on.
                    if (!createPositionRight)
                    {
                        rotationCount -= 40f * Time.deltaTime;

                        if (rotationCount < 0f)
                        {
                            rotationCount = 0f;
                        }
                    }
                    else
                    {
                        rotationCount += 40f * Time.deltaTime;
                        if (rotationCount > 0f)
                        {
                            rotationCount = 0f;
                        }
                    }

                    // Standing up resets the rotation, velocity and moveTime, turns scaling back
                    // on and starts idling.
                    if (rotationCount == 0f)
                    {
                        transform.rotation = Quaternion.identity;
                        rotationCount = 0f;
                        moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
                        GetComponent<SetCharaScale>().enabled = true;

                        movePower = Vector3.zero;
                        moveTime = 0f;
                    }
                }

                // Small random jitter around the floor height each frame.
                newPosition.y = floorPositionY+Random.Range(-1.5f,1.5f);

                moveTime += Time.deltaTime;
                break;
            case CharaData.MOVE_STATE.SET_MOVE_POINT:
                newPosition.y = floorPositionY + Random.Range(-1.5f, 1.5f);
                // 1% chance per frame to pick a new target, so idle time depends on frame rate. At
                // 60 fps it averages about 100 frames, roughly 1.7 s.
                if (Random.Range(0f, 100f) < 1f)
                {
                    movePoint = charaDataScript.GetMovePoint(isLeft) + new Vector3(Random.Range(-20f, 20f), Random.Range(-20f, 20f), 0f);
                    moveSpeed = Random.Range(30f, 50f);
                    moveState = CharaData.MOVE_STATE.MOVE;
                    SetTextureDirec(movePoint.x - newPosition.x);


                    isRotationDirec = false;
                    if (Random.Range(0f, 100f) < 50)
                    {
                        isRotationDirec = true;
                    }
                }
                break;
            case CharaData.MOVE_STATE.MOVE:

                if (isRotationDirec)
                {
                    // Aims at a point circling the target with radius 60 at 4 radians per second,
                    // which makes the path loop. The other branch swaps sin and cos to loop the
                    // other way.
                    Vector3 dirc = new Vector3((movePoint.x - newPosition.x) + Mathf.Sin(moveTime * 4f) * 60f, (movePoint.y - newPosition.y) + Mathf.Cos(moveTime * 4f) * 60f);
                    dirc.Normalize();
                    // The ±3 y noise is added after normalizing, so a frame's vertical step can
                    // reach about four times moveSpeed.
                    dirc.y += Random.Range(-3f, 3f);
                    newPosition += dirc * moveSpeed * Time.deltaTime;
                }
                else
                {
                    Vector3 dirc = new Vector3((movePoint.x - newPosition.x) + Mathf.Cos(moveTime * 4f) * 60f, (movePoint.y - newPosition.y) + Mathf.Sin(moveTime * 4f) * 60f);
                    dirc.Normalize();
                    dirc.y += Random.Range(-3f, 3f);
                    newPosition += dirc * moveSpeed * Time.deltaTime;
                }

                transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Sin(swingTime * 2f) * 10f);

                moveTime += Time.deltaTime;

                // Within 15 units counts as arrival. The floor moves to this height, so a later
                // tap bounce lands here.
                if (Vector3.Distance(newPosition, movePoint) < 15f)
                {
                    moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
                    transform.rotation = Quaternion.identity;
                    floorPositionY = newPosition.y;
                    moveTime = 0f;
                }
                break;
        }
    }

    /// <summary>
    /// Unity calls this every frame the pointer is over the collider. It acts while the left button
    /// is held, but the GO_OUT check makes it fire only once per character, and it does nothing on
    /// the title screen.
    /// </summary>
    private void OnMouseOver()
    {
        if (gameManagerScript.GetGameState() == GameManager.GAME_STATE.TITLE)
        {
            return;
        }

        if (Input.GetMouseButton(0))
        {
            if (moveState != CharaData.MOVE_STATE.GO_OUT)
            {
                //タップ SE
                if (!isKare)
                {
                    GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_TAP);
                }
                else
                {
                    GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_BAD);
                }

                //ZukanData
                ZukanManager zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
                // The first tap of this id records it in ZukanManager and raises a notice and a
                // new mark.
                if (!zukanManagerScript.IsGet(myId))
                {
                    zukanManagerScript.SetIsGet(myId);
                    ZukanDetailManager zukanDetailManagerScript = GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>();
                    zukanDetailManagerScript.CreateNoticeObj(false);
                    zukanDetailManagerScript.SetIsCreateNewMark(myId);
                }

                //char
                charaCreateManagerScript.AddTapNum(myId);
                GameObject.Find("GoodsCreateManager").GetComponent<GoodsCreateManager>().CreateJudge(transform.position);

                //共通
                moveState = CharaData.MOVE_STATE.GO_OUT;
                // Each axis is drawn from -1 to 1 and capped at 0.4, so exits lean left and down.
                // The vector is not normalized, so its length also scales the exit speed.
                moveDirec = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f);
                moveDirec.x = Mathf.Min(moveDirec.x, 0.4f);
                moveDirec.y = Mathf.Min(moveDirec.y, 0.4f);
                moveSpeed = Random.Range(10f, 30f);

                if (isKare)
                {
                    GameObject coin = Instantiate(coinObj, transform.position, Quaternion.identity);
                    coin.GetComponent<Coin>().SetKareCoin();
                }
                else
                {
                    // Non-kare characters spawn GetCreateCoinNum(myId) coins; the count is read
                    // again on each pass of the loop.
                    for (int i = 0; i < charaCreateManagerScript.GetCreateCoinNum(myId); i++)
                    {
                        Instantiate(coinObj, transform.position, Quaternion.identity);
                    }
                }

                // Same kind of launch as the entrance but with a random side; the GO_OUT bounce
                // phase in Update uses these values.
                movePower = new Vector3(Random.Range(80f, 100f), Random.Range(200f, 250f), 0f);
                if (Random.Range(0f, 100f) < 50)
                {
                    movePower.x *= -1f;
                }

                startPower = movePower;
                // Bounces land at the height where the character was tapped.
                floorPositionY = newPosition.y;
                transform.rotation = Quaternion.identity;

                gakiCommonScript.TapCommon(isLeft);

                //SCALE
                SetTextureDirec(moveDirec.x);
                GetComponent<SetCharaScale>().enabled = true;
            }
        }
    }

    /// <summary>
    /// A negative x passes 1 to SetCharaScale; zero or positive passes -1.
    /// </summary>
    void SetTextureDirec(float DirecX)
    {
        if (DirecX < 0f)
        {
            GetComponent<SetCharaScale>().SetTextureDirec(1f);
        }
        else
        {
            GetComponent<SetCharaScale>().SetTextureDirec(-1f);
        }
    }

    /// <summary>
    /// Writes only the side, the kare flag and the id, under keys suffixed with saveIndex and with
    /// bools stored as 0 or 1. Position and state are not stored, so SetInit's load branch places
    /// the character at random.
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
    /// Turns the character kare at once, without the timer. It fetches GakiCommon if SetInit has
    /// not, but it reads myId, so the sprite is right only after SetInit has run.
    /// </summary>
    public void OnIsKare()
    {
        if (gakiCommonScript == null)
        {
            gakiCommonScript = GetComponent<GakiCommon>();
        }

        isKare = true;
        gakiCommonScript.InitKareMove();
        GetComponent<SpriteRenderer>().sprite = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>().GetKareSprite(myId);
    }
}
