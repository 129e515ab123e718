/*
 * Drives one spawned character sprite through a per-frame state machine: after spawning it sinks
 * and sways, bounces a few times, then repeatedly picks a random target, hops sideways to it and
 * slides vertically into place. Update runs the active state through UpdateNormalMove and then
 * integrates movePower. Once the character has switched to its alternate sprite, GakiCommon moves
 * it instead. A held left click over it starts a spiral exit that ends in destruction outside
 * CharaData's bounds. SetIsLoad and SetScreenPoint must be called before SetInit, because SetInit
 * and Start both read those flags.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Hyoukin : MonoBehaviour
{
    Vector3 moveDirec = Vector3.zero;
    /// <summary>
    /// Velocity in units per second that Update adds after each state step; states write gravity
    /// and jumps into it and zero it when the sprite should move only by direct position edits.
    /// </summary>
    Vector3 movePower = Vector3.zero;
    /// <summary>
    /// Only y is used, as a countdown of remaining bounces in CREATE_ACTION.
    /// </summary>
    Vector3 startPower = Vector3.zero;

    /// <summary>
    /// Never assigned for a fresh spawn, so it starts at the enum's default value; SetInit sets
    /// SET_MOVE_POINT on the restore path.
    /// </summary>
    CharaData.MOVE_STATE moveState;

    Vector3 movePoint = Vector3.zero;
    float moveSpeed = 0f;
    /// <summary>
    /// Ground height for bounces: 110 while spawning, then the height where each walk to a new
    /// target begins.
    /// </summary>
    float floorPositionY = 0f;
    /// <summary>
    /// Seconds fed to the sine sway; reset when CREATE_ACTION begins.
    /// </summary>
    float swingTime = 0f;
    /// <summary>
    /// True during the first, sway-free part of the spawn descent.
    /// </summary>
    bool createIsDown = true;

    public GameObject coinObj;

    CharaData charaDataScript;

    Vector3 newPosition = Vector3.zero;

    int myId = 0;
    bool isLeft = false;
    /// <summary>
    /// Z angle in degrees that is set by hand in CREATE_ACTION and GO_OUT.
    /// </summary>
    float rotationCount = 0f;


    /// <summary>
    /// Speed of the exit spiral; it grows by 5% every frame, so its growth per second depends on
    /// frame rate.
    /// </summary>
    float swingRange = 100f;

    GakiCommon gakiCommonScript;

    /// <summary>
    /// Set once the alternate sprite is shown; after that GakiCommon moves the sprite and a tap
    /// yields one special coin.
    /// </summary>
    bool isKare = false;
    
    ExecManager execManagerScript;
    CharaCreateManager charaCreateManagerScript;

    float moveTime = 0f;
    /// <summary>
    /// Chosen 50/50 at spawn and again at tap; it mirrors the tilt, facing and spin direction.
    /// </summary>
    bool randomMove = false;

    bool isLoad = false;

    GameManager gameManagerScript;

    /// <summary>
    /// Must run before SetInit and Start so both take the restore path, which skips the spawn
    /// animation.
    /// </summary>
    public void SetIsLoad()
    {
        isLoad = true;
    }

    void Start()
    {
        // Managers are found by object name; if one is missing, Find returns null and GetComponent
        // throws.
        gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();

        charaDataScript = GameObject.Find("CharaData").GetComponent<CharaData>();
        execManagerScript = GameObject.Find("ExecManager").GetComponent<ExecManager>();
        charaCreateManagerScript = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>();

        if (!isLoad)
        {
            // A ±20 jitter around the side's create point; the spawn states never read movePoint,
            // and SET_MOVE_POINT replaces it.
            movePoint = charaDataScript.GetCreatePoint(isLeft)
                + new Vector3(Random.Range(-20f, 20f),
                                Random.Range(-20f, 20f),
                                0f);

            if (isLeft)
            {
                floorPositionY = 110f;
            }
            else
            {
                floorPositionY = 110f;
            }

            // Coin flip for facing: randomMove gives a -310 tilt (50 degrees), otherwise 310 (-50
            // degrees); CREATE's sway and CREATE_ACTION's untilt keep the same sign.
            if (Random.Range(0f, 100f) < 50f)
            {
                SetTextureDirec(1f);

                randomMove = true;

                transform.rotation = Quaternion.Euler(0f, 0f, -310f);
            }
            else
            {
                SetTextureDirec(-1f);

                transform.rotation = Quaternion.Euler(0f, 0f, 310f);

                randomMove = false;
            }

            // Worked count: 1.5 drops to 0.5 and then -0.5 on successive landings, so only the
            // third landing finds it negative and ends the bouncing.
            startPower.y = 1.5f;
        }
    }

    /// <summary>
    /// Chooses which side's points and spawn ranges are used; SetInit and Start read it, so call
    /// this first.
    /// </summary>
    public void SetScreenPoint(bool setState)
    {
        isLeft = setState;
    }

    /// <summary>
    /// A fresh spawn starts high (y 350 on the right, 330 on the left) and tilted; a restored one
    /// is placed at random in its side's area and begins in SET_MOVE_POINT.
    /// </summary>
    public void SetInit(int setId)
    {
        // Start never fetches GakiCommon, so this and OnIsKare are the only places the reference
        // is filled before Update or a tap needs it.
        if(gakiCommonScript == null)
        {
            gakiCommonScript = GetComponent<GakiCommon>();
        }

        myId = setId;

        GetComponent<SpriteRenderer>().sprite = GameObject.Find("ZukanManager").GetComponent<ZukanManager>().GetSprite(setId);

        Vector3 setPosition = Vector3.zero;

        if (!isLoad)
        {
            if (!isLeft)
            {
                setPosition = new Vector3(Random.Range(380f, 610f), 350f, 0f);
            }
            else
            {
                setPosition = new Vector3(Random.Range(-120f, 90f), 330f, 0f);
            }

            transform.rotation = Quaternion.Euler(0f, 0f, 310f);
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

            moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
        }

        transform.position = setPosition;
    }

    void Update()
    {
        // Each frame starts from the transform's position; the state step edits newPosition, then
        // velocity is added and the result is written back.
        newPosition = transform.position;
        
        // Normal states run only while the character is neither switched nor leaving; a switched
        // character is moved by GakiCommon instead.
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

        if(moveState == CharaData.MOVE_STATE.GO_OUT)
        {
            if (!randomMove)
            {
                // Exit velocity of length swingRange turning at 10 radians per second: (sin, cos)
                // traces a clockwise spiral and matches the -450 degree per second spin. At 60
                // frames per second, swingRange reaches about 100 × 1.05^60 ≈ 1868 after one
                // second.
                newPosition += new Vector3(Mathf.Sin(moveTime * 10f) * swingRange,
                                            Mathf.Cos(moveTime * 10f) * swingRange,
                                            0f)
                                * Time.deltaTime;

                swingRange *= 1.05f;

                transform.rotation = Quaternion.Euler(0f, 0f, rotationCount);

                rotationCount -= 450f * Time.deltaTime;
            }

            else
            {
                // Swapped (cos, sin) traces the counterclockwise spiral, paired with a +450 degree
                // per second spin.
                newPosition += new Vector3(Mathf.Cos(moveTime * 10f) * swingRange,
                                            Mathf.Sin(moveTime * 10f) * swingRange,
                                            0f)
                                * Time.deltaTime;

                swingRange *= 1.05f;

                transform.rotation = Quaternion.Euler(0f, 0f, rotationCount);

                rotationCount += 450f * Time.deltaTime;
            }


            newPosition += movePower * Time.deltaTime;

            transform.position = newPosition;

            swingTime += Time.deltaTime;

            // The sprite keeps flying until it leaves the dead-point rectangle, which is the only
            // place it is destroyed.
            if (newPosition.y > CharaData.deadPointMax.y
                || newPosition.y < CharaData.deadPointMin.y
                || newPosition.x < CharaData.deadPointMin.x
                || newPosition.x > CharaData.deadPointMax.x
                )
            {
                Destroy(gameObject);
            }

            moveTime += Time.deltaTime;
        }

        else
        {
            // One-time timed switch: once ExecManager's elapsed seconds reach kareChangeTime,
            // velocity and tilt are cleared, GakiCommon takes over and the sprite changes. It is
            // skipped while leaving.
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
                
                // While the scaler is disabled, scale is set from floorPositionY rather than the
                // current height.
                if (!GetComponent<SetCharaScale>().enabled)
                {
                       GetComponent<SetCharaScale>().SetScale(floorPositionY);
                       GetComponent<SetCharaScale>().enabled = false;
                }

                // Sinks at 10 units per second without sway until it is below 300: about 5 s from
                // the right-side 350, or 3 s from the left-side 330.
                if (createIsDown)
                {
                    newPosition.y -= 10f * Time.deltaTime;

                    if(newPosition.y < 300f)
                    {
                        createIsDown = false;
                    }
                }
                else
                {
                    if (!randomMove)
                    {
                        // Sways ±20 degrees at 5 radians per second around the spawn tilt.
                        transform.rotation = Quaternion.Euler(0f, 0f
                                                            ,310f + Mathf.Sin(5f * swingTime) * 20f);
                    }
                    else
                    {
                        transform.rotation = Quaternion.Euler(0f, 0f
                                                            , -310f + Mathf.Sin(5f * swingTime) * 20f);
                    }

                    moveTime += Time.deltaTime;

                    // Keeps sinking to a floor of 270; from 300 at 10 units per second it arrives
                    // at about the 3 s mark.
                    if (newPosition.y < 270f)
                    {
                        createIsDown = false;
                        newPosition.y = 270f;
                    }
                    else
                    {
                        newPosition.y -= 10f * Time.deltaTime;
                    }

                    if (moveTime > 3f)
                    {
                        // DeltaAngle turns the euler z into a signed angle, e.g. 310 becomes -50,
                        // so CREATE_ACTION can rotate it to 0 the short way.
                        rotationCount = Mathf.DeltaAngle(0f, transform.rotation.eulerAngles.z);
                        moveState = CharaData.MOVE_STATE.CREATE_ACTION;
                        swingTime = 0f;
                    }
                }
                break;

            case CharaData.MOVE_STATE.CREATE_ACTION:
                // Untilts at 1000 degrees per second under 800 gravity; -50 reaches upright in
                // 0.05 s and is then held at 0.
                transform.rotation = Quaternion.Euler(0f, 0f, rotationCount);

                if (!randomMove)
                {
                    rotationCount += 1000f * Time.deltaTime;

                    if (rotationCount > 0f)
                    {
                        rotationCount = 0f;
                    }
                }
                else
                {
                    rotationCount -= 1000f * Time.deltaTime;

                    if (rotationCount < 0f)
                    {
                        rotationCount = 0f;
                    }
                }

                movePower.y -= 800f * Time.deltaTime;

                // Each landing below the floor clamps to it and launches a hop of 50 to 80
                // sideways in either direction and 200 to 250 upward. On the third landing that
                // hop is replaced by rest and SET_MOVE_POINT.
                if (newPosition.y < floorPositionY)
                {
                    newPosition.y = floorPositionY;

                    movePower.x = Random.Range(50f, 80f);

                    if(Random.Range(0f, 100f) < 50f)
                    {
                        movePower.x *= -1f;
                    }

                    movePower.y = Random.Range(200f, 250f);

                    if (startPower.y < 0f)
                    {
                        movePower = Vector3.zero;

                        moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
                    }

                    startPower.y--;
                }
                break;

            case CharaData.MOVE_STATE.SET_MOVE_POINT:

                // Idles until a 5% roll succeeds, about 20 frames on average, so the real wait
                // depends on frame rate.
                if(Random.Range(0f,100f) < 5f)
                {
                    movePoint = charaDataScript.GetMovePoint(isLeft)
                + new Vector3(Random.Range(-20f, 20f),
                                Random.Range(-20f, 20f),
                                0f);

                    moveSpeed = Random.Range(300f, 330f);

                    moveState = CharaData.MOVE_STATE.MOVE;

                    SetTextureDirec(movePoint.x - newPosition.x);

                    // The current height becomes the hop floor, and the first hop starts at 250
                    // upward with the scaler off.
                    floorPositionY = transform.position.y;

                    GetComponent<SetCharaScale>().enabled = false;

                    movePower.y = 250f;
                }                               
                break;

            case CharaData.MOVE_STATE.MOVE:

                // Hops under 1200 gravity and relaunches at 250 on each floor touch, so each hop
                // lasts about 2 × 250 / 1200 ≈ 0.42 s.
                movePower.y -= 1200f * Time.deltaTime;

                if(floorPositionY > newPosition.y)
                {
                    newPosition.y = floorPositionY;

                    movePower.y = 250f;
                }

                moveDirec = movePoint - newPosition;

                // Only the x offset steers, so the horizontal speed is the full 300 to 330.
                moveDirec.y = 0f;

                moveDirec.Normalize();

                newPosition += moveDirec * moveSpeed * Time.deltaTime;

                transform.rotation = Quaternion.Euler(0f,0f
                                                    ,Mathf.Sin(30f * swingTime) * 10f);

                // On the left side the target x is capped at 80; the cap comes after this frame's
                // step and affects later frames.
                if (movePoint.x > 80f && isLeft)
                {
                    movePoint.x = 80f;
                }

                // Once within 5 units in x, hopping stops wherever the sprite is, even in mid-hop;
                // ACTION_A then slides it vertically.
                if (Mathf.Abs(movePoint.x - newPosition.x) < 5f)
                {
                    moveState = CharaData.MOVE_STATE.ACTION_A;

                    transform.rotation = Quaternion.identity;

                    GetComponent<SetCharaScale>().enabled = true;

                    movePower = Vector3.zero;
                }
                break;

            case CharaData.MOVE_STATE.ACTION_A:
                
                // Moves straight up or down toward movePoint.y at moveSpeed, with movePower
                // already zero.
                moveDirec = movePoint - newPosition;

                moveDirec.x = 0f;

                moveDirec.Normalize();

                newPosition += moveDirec * moveSpeed * Time.deltaTime;

                transform.rotation = Quaternion.Euler(0f, 0f
                                                    , Mathf.Sin(30f * swingTime) * 10f);

                if (Mathf.Abs(movePoint.y - newPosition.y) < 5f)
                {
                    transform.rotation = Quaternion.identity;

                    moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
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

            // Clearing movePower means the GO_OUT velocity term adds nothing, so only the spiral
            // moves the sprite.
            movePower = Vector3.zero;

            GetComponent<SetCharaScale>().enabled = true;

            SetTextureDirec(1f);

            // The re-roll picks the spiral direction and flips the facing to match.
            randomMove = false;

            if(Random.Range(0f,100f) < 50f)
            {
                randomMove = true;

                SetTextureDirec(-1f);
            }

            // The scaler is enabled, run once at the tap position and disabled again, so it does
            // not run during the spiral.
            GetComponent<SetCharaScale>().Update();

            GetComponent<SetCharaScale>().enabled = false;

            transform.rotation = Quaternion.identity;

            gakiCommonScript.TapCommon(isLeft);

            // Resets so the spiral starts at angle 0 and the spin starts upright.
            moveTime = 0f;

            rotationCount = 0f;
        }
    }

    /// <summary>
    /// Maps a horizontal direction to the scaler's flip value: negative x passes 1, and zero or
    /// positive passes -1.
    /// </summary>
    void SetTextureDirec(float DirecX)
    {
        if(DirecX < 0f)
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
    /// or 1; position and state are not stored, so a restore relies on SetInit's random placement.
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
    /// Switches straight to the alternate sprite. Unlike the timed switch in Update, it leaves
    /// movePower and rotation unchanged.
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
