/*
 * Drives another spawned character sprite with its own state machine: it leaps in from the side of
 * its area, flips around, settles with small hops, then repeatedly backs off briefly, dashes at a
 * random target with decaying speed and sometimes bounces in shrinking hops. Update runs
 * UpdateNormalMove and integrates movePower while the character is normal, and defers to
 * GakiCommon after the switch to the alternate sprite. A held left click over it sends it away
 * along a random direction, with a short recoil, until it leaves CharaData's bounds and is
 * destroyed. SetIsLoad and SetScreenPoint must precede SetInit, which reads both flags.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;

public class Kagikko : MonoBehaviour
{
    Vector3 moveDirec = Vector3.zero;
    Vector3 movePower = Vector3.zero;
    /// <summary>
    /// Holds a launch velocity. In CREATE its y doubles as a phase flag, set to -1 after the first
    /// landing; in ACTION_B it is the rebound velocity, shrunk 15% per landing.
    /// </summary>
    Vector3 startPower = Vector3.zero;

    CharaData.MOVE_STATE moveState;

    Vector3 movePoint = Vector3.zero;
    float moveSpeed = 0f;
    /// <summary>
    /// Landing height: the spawn height at first, later the height where a dash ended.
    /// </summary>
    float floorPositionY = 0f;
    float swingTime = 0f;
    public GameObject coinObj;

    CharaData charaDataScript;

    Vector3 newPosition = Vector3.zero;

    int myId = 0;
    bool isLeft = false;
    /// <summary>
    /// Timer for ACTION_A's 0.2 s back-off and GO_OUT's 0.2 s recoil; it is reset when ACTION_A
    /// ends and at a tap.
    /// </summary>
    float moveTime = 0f;

    GakiCommon gakiCommonScript;

    bool isKare = false;

    ExecManager execManagerScript;
    CharaCreateManager charaCreateManagerScript;
    /// <summary>
    /// Picks the spin direction of the entry flip.
    /// </summary>
    bool randomMove = false;

    /// <summary>
    /// Y angle in degrees of the entry flip.
    /// </summary>
    float rotationCount = 0f;

    bool isLoad = false;

    GameManager gameManagerScript;

    public void SetIsLoad()
    {
        isLoad = true;
    }

    void Start()
    {
        gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();

        gakiCommonScript = GetComponent<GakiCommon>();
        charaDataScript = GameObject.Find("CharaData").GetComponent<CharaData>();
        execManagerScript = GameObject.Find("ExecManager").GetComponent<ExecManager>();
        charaCreateManagerScript = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>();

        // Fresh spawn only. floorPositionY takes the current height, which is the spawn point once
        // SetInit has placed the sprite.
        if (!isLoad)
        {
            movePoint = charaDataScript.GetCreatePoint(isLeft)
                + new Vector3(Random.Range(-20f, 20f),
                                Random.Range(-20f, 20f),
                                0f);

            floorPositionY = transform.position.y;

            // Leaps 200 sideways toward the create point and 180 to 200 upward; the copy in
            // startPower has a non-negative y, which marks the first CREATE phase.
            movePower = new Vector3(200f, Random.Range(180f, 200f), 0f);

            if (movePoint.x - transform.position.x < 0f)
            {
                movePower.x *= -1f;
            }

            startPower = movePower;

            SetTextureDirec(movePower.x);

            randomMove = false;

            if (Random.Range(0f, 100f) < 50f)
            {
                randomMove = true;
            }
        }
    }

    public void SetScreenPoint(bool setState)
    {
        isLeft = setState;
    }

    public void SetInit(int setId)
    {
        myId = setId;

        GetComponent<SpriteRenderer>().sprite = GameObject.Find("ZukanManager").GetComponent<ZukanManager>().GetSprite(setId);

        Vector3 setPosition = Vector3.zero;

        if (!isLoad)
        {
            if (!isLeft)
            {
                // Right side spawns in x 300 to 310 or, half the time, in x 780 to 850; the left
                // side uses 150 to 250 or its mirror, -250 to -150.
                setPosition = new Vector3(Random.Range(300f, 310f), Random.Range(60f, 80f), 0f);

                if (Random.Range(0, 100) < 50)
                {
                    setPosition.x = Random.Range(780f, 850f);
                }
            }
            else
            {
                setPosition = new Vector3(Random.Range(150f, 250f), Random.Range(80f, 100f), 0f);

                if (Random.Range(0, 100) < 50)
                {
                    setPosition.x *= -1f;
                }
            }
        }

        else
        {
            if (!isLeft)
            {
                setPosition = new Vector3(Random.Range(365f, 675f), Random.Range(-30f, 60f), 0f);
            }
            else
            {
                setPosition = new Vector3(Random.Range(-85f, 85f), Random.Range(-123f, 59f), 0f);
            }

            // Restored characters skip the entry and start idling.
            moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
        }

        transform.position = setPosition;
    }

    void Update()
    {
        // Each frame starts from the transform's position; the state step edits newPosition, then
        // velocity is added and the result is written back.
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
            // For the first 0.2 s it moves against moveDirec as a recoil, then along it. Speed
            // grows 5% per frame, e.g. 250 becomes about 250 × 1.05^60 ≈ 4670 after 60 frames.
            if (moveTime < 0.2f)
            {
                newPosition += -moveDirec * moveSpeed * Time.deltaTime;
            }
            else
            {
                newPosition += moveDirec * moveSpeed * Time.deltaTime;
            }

            moveSpeed *= 1.05f;

            moveTime += Time.deltaTime;

            // Wobbles ±20 degrees at 20 radians per second while leaving.
            transform.rotation = Quaternion.Euler(0f, 0f
                                                , Mathf.Sin(20f * swingTime) * 20f);

            newPosition += movePower * Time.deltaTime;

            transform.position = newPosition;

            swingTime += Time.deltaTime;

            // The sprite is destroyed only after it leaves the dead-point rectangle.
            if (newPosition.y > CharaData.deadPointMax.y 
                || newPosition.y < CharaData.deadPointMin.y
                || newPosition.x < CharaData.deadPointMin.x
                || newPosition.x > CharaData.deadPointMax.x
                )
            {
                Destroy(gameObject);
            }
        }

        else
        {
            // One-time timed switch: once ExecManager's elapsed seconds reach kareChangeTime,
            // velocity and tilt are cleared, GakiCommon takes over and the sprite changes.
            if (isKare == false && execManagerScript.GetElapseSecFromEnd() >= CharaCreateManager.kareChangeTime)
            {
                movePower = Vector3.zero;

                transform.rotation = Quaternion.identity;

                isKare = true;

                gakiCommonScript.InitKareMove();

                GetComponent<SpriteRenderer>().sprite = charaCreateManagerScript.GetKareSprite(myId);
            }
        }
    }

    /// <summary>
    /// Advances one state per frame; Update adds movePower afterwards, so a velocity set here
    /// applies in the same frame.
    /// </summary>
    void UpdateNormalMove()
    {
        switch (moveState)
        {
            case CharaData.MOVE_STATE.CREATE:

                GetComponent<SetCharaScale>().enabled = false;

                // Falls under 450 gravity for the whole entry.
                movePower.y -= 450f * Time.deltaTime;

                // Second phase: spins about Y at 1000 degrees per second up to ±360, a full turn
                // in 0.36 s. That fits inside the 200 to 250 hop, which lasts about 2 × v / 450 ≈
                // 0.89 to 1.11 s.
                if (startPower.y < 0f)
                {
                    transform.rotation = Quaternion.Euler(0f, rotationCount
                                                        , 0f);

                    if (randomMove)
                    {
                        rotationCount += 1000f * Time.deltaTime;

                        if (rotationCount > 360f)
                        {
                            rotationCount = 360f;
                            startPower.x = 0f;
                        }
                    }
                    else
                    {
                        rotationCount -= 1000f * Time.deltaTime;

                        if (rotationCount < -360f)
                        {
                            rotationCount = -360f;
                            startPower.x = 0f;
                        }
                    }

                    // Landing after the flip resets the rotation and gives a small 80 to 100 hop
                    // into CREATE_ACTION.
                    if (newPosition.y < floorPositionY)
                    {
                        moveState = CharaData.MOVE_STATE.CREATE_ACTION;

                        transform.rotation = Quaternion.identity;

                        rotationCount = 0f;

                        newPosition.y = floorPositionY;

                        movePower = Vector3.zero;

                        movePower.y = Random.Range(80f, 100f);
                    }
                }
                else
                {
                    // First landing stops the sideways motion, hops 200 to 250 upward and sets the
                    // -1 flag that starts the flip phase.
                    if (newPosition.y < floorPositionY)
                    {
                        movePower.x = 0f;
                        movePower.y = Random.Range(200f, 250f);
                        startPower.y = -1f;
                        newPosition.y = floorPositionY;
                    }
                }
                break;

            case CharaData.MOVE_STATE.CREATE_ACTION:
                movePower.y -= 450f * Time.deltaTime;

                // Each landing has a 40% chance to settle and re-enable the scaler; otherwise it
                // hops 200 to 250 again, 1.5 extra hops on average.
                if (newPosition.y < floorPositionY)
                {
                    if (Random.Range(0f, 100f) < 40f)
                    {
                        newPosition.y = floorPositionY;

                        movePower = Vector3.zero;

                        moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;

                        GetComponent<SetCharaScale>().enabled = true;
                    }
                    else
                    {
                        movePower.y = Random.Range(200f, 250f);
                    }
                }
                break;

            case CharaData.MOVE_STATE.SET_MOVE_POINT:

                // Idles until a 5% per-frame roll succeeds, then picks a jittered target and a
                // back-off speed of 100 to 130 for ACTION_A.
                if (Random.Range(0f, 100f) < 5f)
                {
                    movePoint = charaDataScript.GetMovePoint(isLeft)
                + new Vector3(Random.Range(-20f, 20f),
                                Random.Range(-20f, 20f),
                                0f);

                    moveSpeed = Random.Range(100f, 130f);

                    moveState = CharaData.MOVE_STATE.ACTION_A;

                    SetTextureDirec(movePoint.x - newPosition.x);
                }

                break;

            case CharaData.MOVE_STATE.MOVE:

                // Heads at the target in both axes while speed is multiplied by 0.93 each frame.
                // From 400 it drops below 20 after 42 frames (400 × 0.93^42 ≈ 19), or after 43
                // frames from 450, whatever the frame time.
                moveDirec = movePoint - newPosition;

                moveDirec.Normalize();

                moveSpeed *= 0.93f;

                newPosition += moveDirec * moveSpeed * Time.deltaTime;

                if (moveSpeed < 20f)
                {
                    // The transform still holds last frame's position, so any following hops land
                    // where the dash ended.
                    floorPositionY = transform.position.y;

                    if (Random.Range(0f, 100f) < 50f)
                    {
                        moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
                    }
                    else
                    {
                        // Hop of 180 to 250 upward and 30 to 50 sideways in either direction;
                        // startPower keeps it for the rebounds, and the facing follows the dash
                        // direction.
                        movePower.y = Random.Range(180f, 250f);
                        movePower.x = Random.Range(30f, 50f);

                        if (Random.Range(0f, 100f) < 50)
                        {
                            movePower.x *= -1f;
                        }

                        startPower = movePower;

                        moveState = CharaData.MOVE_STATE.ACTION_B;

                        SetTextureDirec(moveDirec.x);
                    }
                }
                break;

            case CharaData.MOVE_STATE.ACTION_A:

                // For 0.2 s it backs away from the target with a random ±10 degree jitter, then
                // sets a dash speed of 400 to 450 and enters MOVE.
                moveTime += Time.deltaTime;

                if (moveTime < 0.2f)
                {
                    moveDirec = newPosition - movePoint;

                    moveDirec.Normalize();

                    newPosition += moveDirec * moveSpeed * Time.deltaTime;

                    transform.rotation = Quaternion.Euler(0f, 0f
                                                        , 0f
                                                        + Random.Range(-10f, 10f));
                }
                else
                {
                    transform.rotation = Quaternion.identity;

                    moveSpeed = Random.Range(400f, 450f);

                    moveTime = 0f;

                    moveState = CharaData.MOVE_STATE.MOVE;
                }
                break;

            case CharaData.MOVE_STATE.ACTION_B:
                GetComponent<SetCharaScale>().enabled = false;

                // Under 1000 gravity it leans 20 degrees toward the hop's horizontal direction.
                movePower.y -= 1000f * Time.deltaTime;

                if (movePower.x > 0f)
                {
                    transform.rotation = Quaternion.Euler(0f, 0f, -20f);
                }
                else
                {
                    transform.rotation = Quaternion.Euler(0f, 0f, 20f);
                }

                // Each landing rebounds with startPower scaled by 0.85: from 180 it goes 180, 153,
                // 130.05, so the third landing stops, while from 250 five landings are needed.
                // Zeroing startPower before the scaling leaves movePower zero on the stopping
                // landing.
                if (newPosition.y < floorPositionY)
                {
                    newPosition.y = floorPositionY;

                    if (startPower.y < 140f)
                    {
                        startPower = Vector3.zero;

                        moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;

                        GetComponent<SetCharaScale>().enabled = true;

                        transform.rotation = Quaternion.identity;
                    }

                    startPower *= 0.85f;

                    movePower = startPower;
                }
                break;
        }
    }

    /// <summary>
    /// Runs each frame the cursor is over the collider; it acts only outside the title and while
    /// the left button is held, and GO_OUT limits it to one tap per character.
    /// </summary>
    void OnMouseOver()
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

            ZukanManager zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
            // On the first tap of this id, the id is marked as got and a notice and new mark are
            // shown.
            if (!zukanManagerScript.IsGet(myId))
            {
                zukanManagerScript.SetIsGet(myId);

                ZukanDetailManager zukanDetailManagerScript = GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>();

                zukanDetailManagerScript.CreateNoticeObj(false);

                zukanDetailManagerScript.SetIsCreateNewMark(myId);
            }

            charaCreateManagerScript.AddTapNum(myId);

            GameObject.Find("GoodsCreateManager").GetComponent<GoodsCreateManager>().CreateJudge(transform.position);

            moveState = CharaData.MOVE_STATE.GO_OUT;

            // Each component of the random exit direction is capped at 0.4 but has no lower limit,
            // so it spans -1 to 0.4 and leans toward negative x and y; e.g. (0.9, -0.7) becomes
            // (0.4, -0.7). The vector is not normalized, so its length also scales the speed.
            moveDirec = new Vector3(Random.Range(-1f, 1f),
                                    Random.Range(-1f, 1f),
                                    0f);

            moveDirec.x = Mathf.Min(moveDirec.x, 0.4f);
            moveDirec.y = Mathf.Min(moveDirec.y, 0.4f);
            moveSpeed = Random.Range(250f, 280f);

            // A switched character drops one coin flagged by SetKareCoin; a normal one drops
            // GetCreateCoinNum coins, a count that is read on every loop pass.
            if (isKare)
            {
                GameObject coinInstance = Instantiate(coinObj
                                , transform.position
                                , Quaternion.identity);

                coinInstance.GetComponent<Coin>().SetKareCoin(); 
            }
            else
            {
                for (int i = 0; i < charaCreateManagerScript.GetCreateCoinNum(myId); i++)
                {
                    Instantiate(coinObj
                              , transform.position
                              , Quaternion.identity);
                }
            }

            // Clearing movePower means the GO_OUT velocity term adds nothing.
            movePower = Vector3.zero;

            transform.rotation = Quaternion.identity;

            gakiCommonScript.TapCommon(isLeft);

            GetComponent<SetCharaScale>().enabled = true;

            SetTextureDirec(moveDirec.x);

            // Restarting the timer gives the recoil its full 0.2 s.
            moveTime = 0f;
        }
    }

    /// <summary>
    /// Maps a horizontal direction to the scaler's flip value: negative x passes 1, and zero or
    /// positive passes -1.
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
    /// Stores side, switch flag and id under keys suffixed with saveIndex, with flags written as 0
    /// or 1; position and state are not stored.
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
    /// Switches straight to the alternate sprite, fetching GakiCommon in case Start has not run
    /// yet; it leaves movePower and rotation unchanged.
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
