/*
 * Drives one tappable character through its life with its own motion. SetScreenPoint and SetIsLoad
 * come before SetInit, Start computes the entry hop from the position SetInit chose, and Update
 * runs the moveState machine until a tap or the kare change. The entry spins about Y and bounces
 * once before waiting. Each time the character reaches a wander target it hops with a full Y turn
 * (ACTION_A) and waits again. A tap flings it sideways with a rising vertical speed until it
 * leaves the dead-point box and is destroyed; kare movement is delegated to GakiCommon, and Save
 * writes its side, form and id to PlayerPrefs.
 */
using System;
using UnityEngine;

public class Doushin : MonoBehaviour
{
    /// <summary>
    /// Prefab cloned for each coin dropped on a tap.
    /// </summary>
    public GameObject coinObj;

    private CharaData charaDataScript;
    private GameManager gameManagerScript;

    /// <summary>
    /// Id from SetInit. It selects the sprites, the zukan entry and the tap and coin counts, and it
    /// is saved.
    /// </summary>
    private int myId;

    private bool isLeft = false;
    private bool isLoad = false;

    /// <summary>
    /// Chosen at random per target; picks the ring offset variant used in MOVE.
    /// </summary>
    private bool isRotationDirec=false;
	/// <summary>
	/// Once set it stays true, and movement passes to GakiCommon.
	/// </summary>
	private bool isKare = false;

    private CharaData.MOVE_STATE moveState;

    /// <summary>
    /// Velocity in units per second, added each frame in the normal and GO_OUT paths. It carries
    /// the entry bounce, the hop and the exit fling.
    /// </summary>
    private Vector3 movePower = Vector3.zero;
    private Vector3 startPower = Vector3.zero;
    private Vector3 movePoint = Vector3.zero;
    private Vector3 newPosition = Vector3.zero;

    /// <summary>
    /// The entry ends on the first landing where the start vertical speed is below its original
    /// value minus 25.
    /// </summary>
    private float boundStopNum;
    private float moveSpeed;
    /// <summary>
    /// Ground height for the entry bounce, then reset to the current height at the start of each
    /// hop.
    /// </summary>
    private float floorPositionY;
    /// <summary>
    /// Y rotation in degrees during the entry and hop spins, reset to 0 when each ends.
    /// </summary>
    private float rotationCount;
    /// <summary>
    /// swingTime drives the Y swings and only grows; moveTime drives the ring offset and resets
    /// when a target is reached.
    /// </summary>
    private float swingTime,moveTime;

    private GakiCommon gakiCommonScript;
    private ExecManager execManagerScript;
    private CharaCreateManager charaCreateManagerScript;

    //********************************************************************************
    // セーブロードを考慮したSetIsLoad
    //********************************************************************************
    public void SetIsLoad()
    {
        // Must precede SetInit and Start, which both branch on isLoad.
        isLoad = true;
    }
    //********************************************************************************
    // 生成時に情報セット
    //********************************************************************************
    void Start()
    {
        gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();
        charaDataScript = GameObject.Find("CharaData").GetComponent<CharaData>();
        execManagerScript = GameObject.Find("ExecManager").GetComponent<ExecManager>();
        charaCreateManagerScript = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>();

        if (!isLoad)
        {
            movePoint = charaDataScript.GetCreatePoint(isLeft) + new Vector3(UnityEngine.Random.Range(-20.0f, 20.0f), UnityEngine.Random.Range(-20.0f, 20.0f));
            // Start runs before the first Update, after SetInit has placed the object, so this is
            // the spawn height.
            floorPositionY = this.transform.position.y;

            // Horizontal speed of 80–100, flipped below so the hop faces the target.
            movePower = new Vector3(UnityEngine.Random.Range(80.0f, 100.0f), UnityEngine.Random.Range(150.0f, 200.0f));
            if (movePoint.x - this.transform.position.x < 0)
            {
                movePower.x *= -1;
            }
            startPower = movePower;

            // Example: a start y of 180 gives a threshold of 155.
            boundStopNum = startPower.y - 25;
            SetTextureDirec(movePower.x);
        }
    }
    //********************************************************************************
    // 座標がいずれの画面にあるかをセット
    //********************************************************************************
    public void SetScreenPoint(bool setState)
    {
        isLeft = setState;
    }
    //********************************************************************************
    // 初期化処理
    //********************************************************************************
    public void SetInit(int setId)
    {
        gakiCommonScript = GetComponent<GakiCommon>();

        myId = setId;
        GetComponent<SpriteRenderer>().sprite = GameObject.Find("ZukanManager").GetComponent<ZukanManager>().GetSprite(setId);

        Vector3 setPos = Vector3.zero;
        if (!isLoad)
        {
            // New characters appear in one of two bands per side, chosen 50/50. On the right side
            // x moves to 780–850, and on the left side x flips sign.
            switch (isLeft)
            {
                case false:
                    setPos = new Vector3(UnityEngine.Random.Range(300.0f, 310.0f), UnityEngine.Random.Range(60.0f, 80.0f));
                    if (UnityEngine.Random.Range(0,100)<50)
                    {
                        setPos.x = UnityEngine.Random.Range(780.0f, 850.0f);
                    }
                    break;
                case true:
                    setPos = new Vector3(UnityEngine.Random.Range(150.0f, 250.0f), UnityEngine.Random.Range(80.0f, 100.0f));
                    if (UnityEngine.Random.Range(0, 100) < 50)
                    {
                        setPos.x *= -1;
                    }
                    break;
            }
        }
        else
        {
            // Restored characters appear anywhere inside their side's area and skip the entry.
            switch (isLeft)
            {
                case false:
                    setPos = new Vector3(UnityEngine.Random.Range(365.0f, 675.0f), UnityEngine.Random.Range(-30.0f, 60.0f));
                    break;
                case true:
                    setPos = new Vector3(UnityEngine.Random.Range(-85.0f, 85.0f), UnityEngine.Random.Range(-123.0f, 59.0f));
                    break;
            }

            moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;
        }

        this.transform.position = setPos;
    }
    //********************************************************************************
    // 更新処理
    //********************************************************************************
    void Update()
    {
        // 現在の座標取得
        newPosition = this.transform.position;

        // カレー版でない場合の移動
        if (!isKare && moveState != CharaData.MOVE_STATE.GO_OUT)
        {
            // UpdateNormalMove adjusts newPosition and movePower before the velocity is applied
            // and written back.
            UpdateNormalMove();

            newPosition += movePower * Time.deltaTime;
            this.transform.position = newPosition;
            swingTime += Time.deltaTime;
        }
        else
        {
            if (moveState != CharaData.MOVE_STATE.GO_OUT)
            {
                // In kare form GakiCommon moves the transform itself.
                gakiCommonScript.SetKareMoveUpdate();
            }
        }

        // タップ後のカレー版状態の移動
		if (moveState == CharaData.MOVE_STATE.GO_OUT)
		{
            // Vertical speed rises by 200 units/s². A start of -150 turns upward after 0.75 s, so
            // the exit dips before it rises.
            movePower.y += 200 * Time.deltaTime;

			// Swings about Y by ±40 degrees while leaving.
			this.transform.rotation = Quaternion.Euler(0, Mathf.Sin(10 * swingTime) * 40, 0);

			newPosition += movePower * Time.deltaTime;
			this.transform.position = newPosition;
            swingTime += Time.deltaTime;

			// 画面外で消える
			if ((newPosition.y > CharaData.deadPointMax.y) || (newPosition.y < CharaData.deadPointMin.y) || (newPosition.x < CharaData.deadPointMin.x) || (newPosition.x > CharaData.deadPointMax.x))
			{
				// Destroyed once any coordinate leaves the CharaData dead-point box.
				Destroy(this.gameObject);
			}
		}
		else
		{
			// カレー版へ変身
			if ((!isKare) && execManagerScript.GetElapseSecFromEnd() >= CharaCreateManager.kareChangeTime)
			{
				// Runs once, when the ExecManager time reaches kareChangeTime, and never for a
				// character already in GO_OUT.
				movePower = Vector3.zero;
				this.transform.rotation = Quaternion.identity;

				isKare = true;
				// InitKareMove takes the current position as its base, so movement is stopped
				// first.
				gakiCommonScript.InitKareMove();
				GetComponent<SpriteRenderer>().sprite = charaCreateManagerScript.GetKareSprite(myId);
			}
		}
	}
    //********************************************************************************
    // 移動処理の更新
    //********************************************************************************
    void UpdateNormalMove()
    {
        switch (moveState)
        {
            // 生成処理
            case CharaData.MOVE_STATE.CREATE:
                GetComponent<SetCharaScale>().enabled = false;

                // Spins about Y at 200 degrees per second, in a direction set by the sign of the
                // entry's horizontal speed.
                this.transform.rotation = Quaternion.Euler(0, rotationCount, 0);
                // 一定回転以降は指定方向に進行
                if (startPower.x > 0)
                {
                    rotationCount += 200 * Time.deltaTime;
                }
                else
                {
                    rotationCount += -200 * Time.deltaTime;
                }

                // Gravity of 200 units/s².
                movePower.y -= 200 * Time.deltaTime;
                if (newPosition.y < floorPositionY)
                {
                    // Horizontal damping applies on every landing before the check; movePower only
                    // picks it up when the character bounces.
                    startPower.x *= 0.9f;
                    newPosition.y = floorPositionY;

                    // Example: with a start y of 180 and a threshold of 155, the first landing is
                    // not below, so the speed halves to 90 and it bounces; the second landing ends
                    // the entry. Any start from 150 to 200 halves to at most 100, below its
                    // threshold of at least 125, so there is exactly one bounce.
                    if (startPower.y < boundStopNum)
                    {
                        movePower = Vector3.zero;
                        // The character waits for a random target instead of walking straight to
                        // the create point.
                        moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;

                        moveSpeed = UnityEngine.Random.Range(300.0f,330.0f);
                        GetComponent<SetCharaScale>().enabled = true;
                        this.transform.rotation = Quaternion.identity;
                        SetTextureDirec(movePoint.x - newPosition.x);
                        rotationCount = 0;
                    }
                    else
                    {
                        startPower.y *= 0.5f;
                        movePower = startPower;
                    }
                }

                break;
            // 移動処理
            case CharaData.MOVE_STATE.SET_MOVE_POINT:
                // A 1 percent chance per frame, about 1.7 s on average at 60 frames per second.
                if (UnityEngine.Random.Range(0.0f, 100.0f) < 1.0f)
                {
                    movePoint = charaDataScript.GetMovePoint(isLeft) + new Vector3(UnityEngine.Random.Range(-20.0f, 20.0f), UnityEngine.Random.Range(-20.0f, 20.0f));
                    // Walking speed of 30–50 units per second.
                    moveSpeed = UnityEngine.Random.Range(30.0f,50.0f);

                    moveState = CharaData.MOVE_STATE.MOVE;
                    SetTextureDirec(movePoint.x - newPosition.x);

                    isRotationDirec = false;
                    if (UnityEngine.Random.Range(0.0f,100.0f) < 50.0f)
                    {
                        isRotationDirec = true;
                    }
                }
                break;
            case CharaData.MOVE_STATE.MOVE:
                // 正袮方向へ移動
                if (isRotationDirec)
                {
                    // A 60-unit ring offset circling at 2 radians per second. The other branch
                    // uses a 20-unit ring with sin and cos swapped, so the two paths weave
                    // differently; normalizing keeps the speed at moveSpeed.
                    Vector3 movePosToPosRing = new Vector3(movePoint.x - newPosition.x + Mathf.Sin(moveTime*2.0f) * 60, movePoint.y - newPosition.y + Mathf.Cos(moveTime*2.0f) * 60);
                    movePosToPosRing.Normalize();
                    newPosition += movePosToPosRing * moveSpeed * Time.deltaTime;
                }
                else
                {
                    Vector3 movePosToPosRing = new Vector3(movePoint.x - newPosition.x + Mathf.Cos(moveTime*2.0f) * 20, movePoint.y - newPosition.y + Mathf.Sin(moveTime*2.0f) * 20);
                    movePosToPosRing.Normalize();
                    newPosition += movePosToPosRing * moveSpeed * Time.deltaTime;
                }
                moveTime += Time.deltaTime;

                // Y swing of ±20 degrees while walking.
                this.transform.rotation = Quaternion.Euler(0, Mathf.Sin(5 * swingTime) * 20, 0);

                // 一定距離以内に移動目標が無くなったらリセット
                if (Vector3.Distance(newPosition, movePoint) < 10)
                {
                    // Within 10 units of the target it starts a hop instead of waiting.
                    moveState = CharaData.MOVE_STATE.ACTION_A;
                    this.transform.rotation = Quaternion.identity;

                    // The hop goes up at 180–200 and sideways at 30 in either direction, and the
                    // landing height is taken from the current position.
                    movePower.y = UnityEngine.Random.Range(180.0f,200.0f);
                    movePower.x = 30;
                    if (UnityEngine.Random.Range(0.0f,100.0f) > 50.0f)
                    {
                        movePower.x *= -1;
                    }

                    floorPositionY = this.transform.position.y;
                    moveTime = 0;
                }

                break;
            case CharaData.MOVE_STATE.ACTION_A:
                // SetCharaScale is off during the hop and turned back on at landing.
                GetComponent<SetCharaScale>().enabled = false;

                // Example: an upward speed of 190 with gravity 200 returns to the floor after 1.9
                // s. The 300°/s spin would reach 570 by then, so the clamp below stops it at one
                // full turn.
                movePower.y -= 200 * Time.deltaTime;
                this.transform.rotation = Quaternion.Euler(0, rotationCount, 0);
                // 一定回転以降は指定方向に進行
                if (movePower.x > 0)
                {
                    rotationCount += 300 * Time.deltaTime;
                }
                else
                {
                    rotationCount += -300 * Time.deltaTime;
                }
                if (rotationCount > 360) rotationCount = 360;
                if (rotationCount < -360) rotationCount = -360;

                // Landing snaps the character to the floor, clears the spin and waits for the next
                // target.
                if (newPosition.y < floorPositionY)
                {
                    newPosition.y = floorPositionY;

                    movePower = Vector3.zero;
                    moveState = CharaData.MOVE_STATE.SET_MOVE_POINT;

                    GetComponent<SetCharaScale>().enabled = true;
                    this.transform.rotation = Quaternion.identity;

                    rotationCount = 0;
                }
                break;
        }
    }
    //********************************************************************************
    // タップ処理
    //********************************************************************************
    void OnMouseOver()
    {
        // Taps are ignored while the game is on the title.
        if (gameManagerScript.GetGameState() == GameManager.GAME_STATE.TITLE)
        {
            return;
        }

        // OnMouseOver fires every frame the pointer stays over the collider. The GO_OUT guard and
        // TapCommon's collider removal keep a held button from tapping twice.
        if (Input.GetMouseButton(0) && moveState != CharaData.MOVE_STATE.GO_OUT)
        {
            if (!isKare) {
				// The sound depends on the form.
				GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_TAP);
			}
			else
			{
				GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_BAD);
			}

			ZukanManager zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
			// The first tap on this id registers it and shows a new-entry notice.
			if (!zukanManagerScript.IsGet(myId))
			{
				zukanManagerScript.SetIsGet(myId);

				ZukanDetailManager zukandetailManagerScript = GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>();
				zukandetailManagerScript.CreateNoticeObj(false);
                zukandetailManagerScript.SetIsCreateNewMark(myId);
			}

			charaCreateManagerScript.AddTapNum(myId);
			GameObject.Find("GoodsCreateManager").GetComponent<GoodsCreateManager>().CreateJudge(this.transform.position);

            moveState = CharaData.MOVE_STATE.GO_OUT;

            moveSpeed = UnityEngine.Random.Range(270.0f, 300.0f);

            if (isKare)
            {
                // The kare form drops one coin marked by SetKareCoin. The normal form drops
                // GetCreateCoinNum coins, a count read on each loop pass.
                GameObject coin=Instantiate(coinObj, this.transform.position, Quaternion.identity);
                coin.GetComponent<Coin>().SetKareCoin();
            }
            else
            {
                for (int i=0;i< charaCreateManagerScript.GetCreateCoinNum(myId); i++)
                {
                    Instantiate(coinObj, this.transform.position, Quaternion.identity);
                }
            }
			
			this.transform.rotation = Quaternion.identity;

            // Exit fling: down at 100–200 and sideways at 300–350, with the direction chosen
            // 50/50.
            movePower.y = UnityEngine.Random.Range(-200.0f, -100.0f);
            movePower.x = UnityEngine.Random.Range(300.0f, 350.0f);
            if (UnityEngine.Random.Range(0.0f, 100.0f) < 50.0f)
            {
                movePower.x *= -1;
            }

			// TapCommon drops the colliders and tag and decrements the side's creation count.
			gakiCommonScript.TapCommon(isLeft);
			GetComponent<SetCharaScale>().enabled = true;
			SetTextureDirec(movePower.x);

            // After the facing is set from movePower.x, SetCharaScale.Update is run once directly
            // and the component is disabled, so it stays off through the exit.
            GetComponent<SetCharaScale>().Update();
            GetComponent<SetCharaScale>().enabled = false;
        }
    }
    //********************************************************************************
    // 方向をセット
    //********************************************************************************
    void SetTextureDirec(float DirecX)
    {
        // A negative x gives 1; zero or positive gives -1.
        if (DirecX < 0)
        {
            GetComponent<SetCharaScale>().SetTextureDirec(1);
        }
        else
        {
            GetComponent<SetCharaScale>().SetTextureDirec(-1);
        }
    }
    //********************************************************************************
    // セーブ
    //********************************************************************************
    public void Save(int saveIndex)
    {
        // 所属している画面の記録
        if (isLeft)
        {
            // Booleans are stored as 1 or 0. Position and move state are not saved, so a restored
            // character is placed at random by SetInit.
            PlayerPrefs.SetInt("isLeft" + saveIndex, 1);
        }
        else
        {
            PlayerPrefs.SetInt("isLeft" + saveIndex, 0);
        }

        // カレーになっているかを記録
        if (isKare)
        {
            PlayerPrefs.SetInt("isKare" + saveIndex, 1);
        }
        else
        {
            PlayerPrefs.SetInt("isKare" + saveIndex, 0);
        }

        // 固有Idの記録
        PlayerPrefs.SetInt("myId" + saveIndex, myId);
    }
    //********************************************************************************
    // 自身がカレー版状態かどうか
    //********************************************************************************
    public void OnIsKare()
    {
        // May run before SetInit has cached GakiCommon, so it is fetched here if needed.
        if (gakiCommonScript == null)
        {
            gakiCommonScript = GetComponent<GakiCommon>();
        }

        isKare = true;
        gakiCommonScript.InitKareMove();
        // Finds CharaCreateManager by name, because the cached reference is only set in Start,
        // which may not have run yet.
        GetComponent<SpriteRenderer>().sprite = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>().GetKareSprite(myId);
    }
}
