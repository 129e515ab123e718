/*
 * Drives one tappable character that moves in dashes instead of walking. SetScreenPoint, SetIsLoad
 * and SetInit prepare the side, the load flag, the id and the position, and Start aims the first
 * dash at a creation point. The first Update frame starts a fast dash that slows by 7% per frame.
 * The character then idles, sometimes winds up by backing off for 0.2 s, and dashes at a new
 * CharaData point. A tap starts GO_OUT: a short recoil, then an accelerating exit that destroys
 * the object past the dead bounds. The kare timer, coins, save keys and Zukan handling work as in
 * Syougakusei.
 */
using UnityEngine;
using UnityEngine.UI;

public class Taisho : MonoBehaviour
{
    /// <summary>
    /// CREATE starts a dash, MOVE decelerates, SET_MOVE_POINT idles, ACTION_A winds up and GO_OUT
    /// leaves after a tap.
    /// </summary>
    CharaData.MOVE_STATE moveState;

    Vector3 moveDirec = Vector3.zero;
    /// <summary>
    /// Only ever zeroed in this class, but Update still adds it every frame.
    /// </summary>
    Vector3 movePower = Vector3.zero;

    /// <summary>
    /// Dash and exit speed. MOVE shrinks it by 7% per frame and GO_OUT grows it by 11% per frame.
    /// </summary>
    float moveSpeed;

    Vector3 movePoint = Vector3.zero;

    float swingTime;

    public GameObject coinObj;

    CharaData charaDataScript;

    int myId;
    bool isLeft;

    Vector3 newPosition = Vector3.zero;
    /// <summary>
    /// Times the 0.2 s wind-up in ACTION_A and the 0.2 s recoil in GO_OUT.
    /// </summary>
    float moveTime;

    GakiCommon gakiCommonScript;

    bool isKare;

    ExecManager execManagerScript;

    CharaCreateManager charaCreateManagerScript;

    bool isLoad;

    GameManager gameManagerScript;

    public void SetIsLoad()
    {
        isLoad = true;
    }
    /// <summary>
    /// For a new spawn, aims the first dash at the creation point plus ±20 jitter and faces it. A
    /// loaded character leaves movePoint at zero and starts idle.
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
            SetTextureDirec(movePoint.x - transform.position.x);
        }
    }

    /// <summary>
    /// Must run before SetInit and Start, which read isLeft.
    /// </summary>
    public void SetScreenPoint(bool setState)
    {
        isLeft = setState;
    }

    /// <summary>
    /// Takes the sprite for setId and uses the same spawn and load ranges as Syougakusei.SetInit.
    /// Loaded characters start in SET_MOVE_POINT.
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
            moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
        }

        transform.position = initPos;
    }

    /// <summary>
    /// The state code edits a copy of the position, which is written back once per branch.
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
            gakiCommonScript.SetKareMoveUpdate();
        }

        //外へ行く
        if (moveState == CharaData.MOVE_STATE.GO_OUT)
        {
            // For 0.2 s after the tap the character backs away opposite moveDirec, then flies
            // along it.
            if (moveTime < 0.2f)
            {
                newPosition += -moveDirec * moveSpeed * Time.deltaTime;
            }
            else
            {
                newPosition += moveDirec * moveSpeed * Time.deltaTime;
            }
            // Compounds by 11% each frame. Starting from 270, after 30 frames it is 270 × 1.11^30
            // ≈ 6180, so the object quickly crosses the dead bounds.
            moveSpeed *= 1.11f;
            moveTime += Time.deltaTime;

            transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Sin(swingTime * 40F) * 20f);

            newPosition += movePower * Time.deltaTime;
            transform.position = newPosition;
            swingTime += Time.deltaTime;

            // Leaving the CharaData dead rectangle is the only place this class destroys the
            // object.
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
                // Turning kare clears velocity and tilt and hands movement to GakiCommon.
                movePower = Vector3.zero;
                transform.rotation = Quaternion.identity;
                isKare = true;
                gakiCommonScript.InitKareMove();
                GetComponent<SpriteRenderer>().sprite = charaCreateManagerScript.GetKareSprite(myId);
            }
        }
    }

    void UpdateNormalMove()
    {
        switch (moveState)
        {
            case CharaData.MOVE_STATE.CREATE:
                // The first frame starts an 800 to 830 dash toward movePoint without moving yet.
                moveState = CharaData.MOVE_STATE.MOVE;
                moveSpeed = Random.Range(800f, 830f);
                break;
            case CharaData.MOVE_STATE.SET_MOVE_POINT:
                {
                    // 5% chance per frame to pick a new target and start the wind-up.
                    if (Random.Range(0f, 100f) < 5f)
                    {
                        movePoint = charaDataScript.GetMovePoint(isLeft) + new Vector3(Random.Range(-20f, 20f), Random.Range(-20f, 20f), 0f);
                        moveSpeed = Random.Range(100f, 130f);
                        moveState = CharaData.MOVE_STATE.ACTION_A;
                        SetTextureDirec(movePoint.x - newPosition.x);

                    }
                }
                break;
            case CharaData.MOVE_STATE.MOVE:
                // The direction is recomputed toward movePoint every frame, and the dash ends when
                // speed drops under 20, not on arrival. From 800 this takes 51 frames (800 ×
                // 0.93^51 ≈ 19.8); from 400 it takes 42.
                moveDirec = movePoint - newPosition;
                moveDirec.Normalize();
                moveSpeed *= 0.93f;
                newPosition += moveDirec * moveSpeed * Time.deltaTime;
                if (moveSpeed < 20f)
                {
                    moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
                }
                break;
            case CharaData.MOVE_STATE.ACTION_A:
                // For 0.2 s the character steps back away from the target with a random tilt of up
                // to ±10°, then starts a 400 to 450 dash.
                moveTime += Time.deltaTime;
                if (moveTime < 0.2f)
                {
                    moveDirec = newPosition - movePoint;
                    moveDirec.Normalize();
                    newPosition += moveDirec * moveSpeed * Time.deltaTime;
                    transform.rotation = Quaternion.Euler(0f, 0f, 0f + Random.Range(-10f, 10f));
                }
                else
                {
                    transform.rotation = Quaternion.identity;
                    moveSpeed = Random.Range(400f, 450f);
                    moveTime = 0f;
                    moveState = CharaData.MOVE_STATE.MOVE;

                }
                break;
        }
    }

    /// <summary>
    /// Fires once per character while the left button is held over it, because it sets GO_OUT; it
    /// does nothing on the title screen.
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
                moveDirec = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f);
                moveDirec.x = Mathf.Min(moveDirec.x, 0.4f);
                moveDirec.y = Mathf.Min(moveDirec.y, 0.4f);
                moveSpeed = Random.Range(270f, 300f);

                if (isKare)
                {
                    GameObject coin = Instantiate(coinObj, transform.position, Quaternion.identity);
                    coin.GetComponent<Coin>().SetKareCoin();
                }
                else
                {
                    for (int i = 0; i < charaCreateManagerScript.GetCreateCoinNum(myId); i++)
                    {
                        Instantiate(coinObj, transform.position, Quaternion.identity);
                    }
                }

                // There is no bounce here: the exit comes entirely from moveDirec and moveSpeed.
                movePower = Vector3.zero;
                transform.rotation = Quaternion.identity;

                gakiCommonScript.TapCommon(isLeft);

                GetComponent<SetCharaScale>().enabled = true;
                SetTextureDirec(moveDirec.x);
                // Restarts the timer that the GO_OUT recoil in Update uses.
                moveTime = 0f;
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
    /// Writes the side, the kare flag and the id as ints under keys suffixed with saveIndex.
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
    /// Turns the character kare without the timer, and fetches GakiCommon if SetInit has not run.
    /// It reads myId, so the sprite is right only after SetInit.
    /// </summary>
    public void OnIsKare()
    {
        if(gakiCommonScript==null)
        {
            gakiCommonScript = GetComponent<GakiCommon>();
        }

        isKare = true;
        gakiCommonScript.InitKareMove();
        GetComponent<SpriteRenderer>().sprite = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>().GetKareSprite(myId);
    }
}
