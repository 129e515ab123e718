/*
 * Moves one character sprite through an entry hop without spin, random walks and a tap that flings
 * it away. The entry hop ends in a walk to a point near the side's create point. After that it
 * waits, walks at constant speed to random points, and hops on arrival. SetScreenPoint, SetIsLoad
 * when restoring, and SetInit must run before Start, which uses the spawn height as the hop floor.
 * Each Update steps the MOVE_STATE machine into newPosition, adds movePower and writes the
 * transform. Kare mode hands movement to GakiCommon, and a tap sends it off until it leaves the
 * dead-point box.
 */
using UnityEngine;

public class Hanatare : MonoBehaviour
{
	private CharaData.MOVE_STATE moveState; //状態管理用の値

	private Vector3 moveDirec = Vector3.zero;
	private Vector3 movePower = Vector3.zero;
	/// <summary>
	/// Launch velocity of the entry hop, scaled by 0.9 at each landing.
	/// </summary>
	private Vector3 startPower = Vector3.zero;
	private Vector3 movePoint = Vector3.zero;
	/// <summary>
	/// Set to startPower.y minus 25. With 180 this is 155: the first landing relaunches at 162, and
	/// the second at about 146 ends the hop. Every start value from 150 to 200 stops on the second
	/// landing.
	/// </summary>
	private float boundStopNum;
	private float moveSpeed;
	private float floorPositionY;
	/// <summary>
	/// Seconds of movement, driving the sway while walking and fleeing.
	/// </summary>
	private float swingTime;
	private Vector3 newPosition = Vector3.zero;
	public GameObject coinObj; //コインのオブジェクト

	private CharaData charaDataScript;
	private int myId;
	private bool isLeft; //左にいるか
	private GakiCommon gakiCommonScript;
	private bool isKare;
	private ExecManager execManagerScript;
	private CharaCreateManager charaCreateManagerScript;
	private bool isLoad;

	private GameManager gameManagerScript;

	public void SetIsLoad()
	{
		isLoad = true;
	}
	
	void Start ()
	{
		gameManagerScript=GameObject.Find("GameManager").GetComponent<GameManager>();
		charaDataScript=GameObject.Find("CharaData").GetComponent<CharaData>();
		execManagerScript=GameObject.Find("ExecManager").GetComponent<ExecManager>();
		charaCreateManagerScript=GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>();
		
		//起動直後
		if(!isLoad)
		{
			movePoint=charaDataScript.GetCreatePoint(isLeft)+new Vector3(Random.Range(-20.0f,20.0f),Random.Range(-20.0f,20.0f),0); //移動先はその日は固定
			
			floorPositionY=transform.position.y;
			// The entry hop points toward the target, sideways at 200–280 and upward at 150–200.
			movePower=new Vector3(Random.Range(200.0f,280.0f),Random.Range(150.0f,200.0f),0);
			
			if(movePoint.x-transform.position.x<0)
			{
				movePower.x*=-1;
			}
			
			startPower=movePower;
			// Must follow the sign flip above so the bounces keep the direction.
			boundStopNum=startPower.y-25;

			SetTextureDirec(movePower.x);
		}
	}
	
	public void SetScreenPoint(bool setState)
	{
		isLeft=setState; //画面の左下か右下か
	}
	
	public void SetInit(int setId)
	{
		gakiCommonScript=GetComponent<GakiCommon>();
		myId=setId;
		GetComponent<SpriteRenderer>().sprite=GameObject.Find("ZukanManager").GetComponent<ZukanManager>().GetSprite(setId); //既に獲得済みなら画像を見れる
		
		Vector3 newSetPosition=Vector3.zero;
		
		if(!isLoad)
		{
			if(!isLeft)
			{
				// Right side: x 300–310, or 780–850 on a 50% roll, with y 60–80.
				newSetPosition=new Vector3(Random.Range(300.0f,310.0f),Random.Range(60.0f,80.0f),0);
				
				if(Random.Range(0,100)<50)
				{
					newSetPosition.x=Random.Range(780.0f,850.0f);
				}
			}
			else
			{
				// Left side: x 150–250, mirrored on a 50% roll, with y 80–100.
				newSetPosition=new Vector3(Random.Range(150.0f,250.0f),Random.Range(80.0f,100.0f),0);
				
				if(Random.Range(0,100)<50)
				{
					newSetPosition.x*=-1;
				}
			}
		}
		else
		{
			// Restored characters start in a wider area and skip the entry hop.
			if(!isLeft)
			{
				newSetPosition=new Vector3(Random.Range(365.0f,675.0f),Random.Range(-30.0f,60.0f),0);
			}
			else
			{
				newSetPosition=new Vector3(Random.Range(-85.0f,85.0f),Random.Range(-123.0f,59.0f),0);
			}
			
			moveState=CharaData.MOVE_STATE.SET_MOVE_POINT;
		}
		
		transform.position=newSetPosition; //生誕地点に出現
	}
	
	void Update ()
	{
		// State code edits newPosition, and Update writes the sum back.
		newPosition=transform.position;
		
		if(!isKare && moveState!=CharaData.MOVE_STATE.GO_OUT)
		{
			UpdateNormalMove();
			newPosition+=movePower*Time.deltaTime;
			transform.position=newPosition;
			swingTime+=Time.deltaTime;
		}
		else
		{
			if(moveState!=CharaData.MOVE_STATE.GO_OUT)
			{
				// In Kare mode GakiCommon moves the object instead.
				gakiCommonScript.SetKareMoveUpdate();
			}
		}
		
		if(moveState==CharaData.MOVE_STATE.GO_OUT)
		{
			// Speed grows 10% per frame and the sway is ±20 degrees. movePower was zeroed on tap,
			// so moveDirec alone carries it away.
			newPosition+=moveDirec*moveSpeed*Time.deltaTime;
			moveSpeed*=1.1f;

			transform.rotation=Quaternion.Euler(0,0,Mathf.Sin(40*swingTime)*20);
			
			newPosition+=movePower*Time.deltaTime;
			transform.position=newPosition;
			swingTime+=Time.deltaTime;
			
			// Leaving the CharaData dead-point box destroys the object.
			if(newPosition.y>CharaData.deadPointMax.y || newPosition.y<CharaData.deadPointMin.y || newPosition.x<CharaData.deadPointMin.x || newPosition.x>CharaData.deadPointMax.x)
			{
				Destroy(this.gameObject);
			}
		}
		else
		{
			// Runs once, when execManagerScript.GetElapseSecFromEnd reaches kareChangeTime.
			if(!isKare && execManagerScript.GetElapseSecFromEnd()>=CharaCreateManager.kareChangeTime)
			{
				//カレーに変更
				movePower=Vector3.zero;
				transform.rotation=Quaternion.identity;

				isKare=true;
				gakiCommonScript.InitKareMove();
				
				GetComponent<SpriteRenderer>().sprite=charaCreateManagerScript.GetKareSprite(myId);
			}
		}
	}
	
	/// <summary>
	/// Runs the cycle: CREATE, then MOVE, ACTION_A, SET_MOVE_POINT, and back to MOVE.
	/// </summary>
	private void UpdateNormalMove()
	{
		switch(moveState)
		{
		case CharaData.MOVE_STATE.CREATE:
			GetComponent<SetCharaScale>().enabled=false;
			// Gravity of 800 units/s², with scaling off while airborne.
			movePower.y-=800*Time.deltaTime;
			
			if(newPosition.y<floorPositionY)
			{
				startPower.x*=0.9f;
				startPower.y*=0.9f;
				movePower=startPower;
				newPosition.y=floorPositionY;
				
				// After the last bounce it walks straight to the target from Start at 300–330.
				if(startPower.y<boundStopNum)
				{
					movePower=Vector3.zero;
					moveState=CharaData.MOVE_STATE.MOVE;
					moveSpeed=Random.Range(300.0f,330.0f);
					
					GetComponent<SetCharaScale>().enabled=true;

					SetTextureDirec(movePoint.x-newPosition.x);
				}
			}
			
			break;
			
		case CharaData.MOVE_STATE.SET_MOVE_POINT:
			// About a 10% chance per frame to pick a new target.
			if(Random.Range(0.0f,100.0f)<10.0f)
			{
				movePoint=charaDataScript.GetMovePoint(isLeft)+new Vector3(Random.Range(-20.0f,20.0f),Random.Range(-20.0f,20.0f),0);
				moveSpeed=Random.Range(300.0f,330.0f);
				
				moveState=CharaData.MOVE_STATE.MOVE;

				SetTextureDirec(movePoint.x-newPosition.x);
			}
			break;
			
		case CharaData.MOVE_STATE.MOVE:
			// Walks at constant speed with a ±15 degree wobble; arrival means within 5 units.
			moveDirec=movePoint-newPosition;
			moveDirec.Normalize();
			newPosition+=moveDirec*moveSpeed*Time.deltaTime;

			transform.rotation=Quaternion.Euler(0,0,Mathf.Sin(20*swingTime)*15);
			
			if(Vector3.Distance(newPosition,movePoint)<5)
			{
				moveState=CharaData.MOVE_STATE.ACTION_A;
				transform.rotation=Quaternion.identity;
				
				// Upward speed of 180–250 for the arrival hop. The floor is the position from
				// before this frame's step.
				movePower.y=Random.Range(180.0f,250.0f);
				
				if(transform.position.x>0)
				{
					movePower.x*=-1;
				}
				
				floorPositionY=transform.position.y;
			}
			break;
			
		case CharaData.MOVE_STATE.ACTION_A:
			GetComponent<SetCharaScale>().enabled=false;
			movePower.y-=800*Time.deltaTime;
			
			// Landing clamps to the floor, stops the object and returns it to waiting.
			if(newPosition.y<floorPositionY)
			{
				newPosition.y=floorPositionY;
				movePower=Vector3.zero;
				moveState=CharaData.MOVE_STATE.SET_MOVE_POINT;
				
				GetComponent<SetCharaScale>().enabled=true;
			}
			break;
		}
	}
	
	//クリックしたとき
	void OnMouseOver()
	{
		if(gameManagerScript.GetGameState()==GameManager.GAME_STATE.TITLE) return;
		
		// Holding the button counts while hovering; GO_OUT keeps a tap from firing twice.
		if(Input.GetMouseButton(0) && moveState!=CharaData.MOVE_STATE.GO_OUT) //左クリック
		{
			if(!isKare)
			{
				GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_TAP);
			}
			else
			{
				GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GAKI_BAD);
			}
			
			ZukanManager zukanScript=GameObject.Find("ZukanManager").GetComponent<ZukanManager>();

			// The first tap of this id marks it collected, shows a notice and sets the new mark.
			if(!zukanScript.IsGet(myId))
			{
				//獲得済みに
				zukanScript.SetIsGet(myId);
				
				ZukanDetailManager detailScript=GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>();
				detailScript.CreateNoticeObj(false);
				detailScript.SetIsCreateNewMark(myId);
			}
			
			charaCreateManagerScript.AddTapNum(myId); //タップした時の処理
			GameObject.Find("GoodsCreateManager").GetComponent<GoodsCreateManager>().CreateJudge(transform.position); //ガラポンを必要なら出す
			
			moveState=CharaData.MOVE_STATE.GO_OUT;
			
			// Each axis is random in −1…1, capped only from above at 0.4, and not normalized.
			moveDirec=new Vector3(Random.Range(-1.0f,1.0f),Random.Range(-1.0f,1.0f),0);
			moveDirec.x=Mathf.Min(moveDirec.x,0.4f);
			moveDirec.y=Mathf.Min(moveDirec.y,0.4f);
			moveSpeed=Random.Range(270.0f,300.0f);
			
			// A Kare character drops one Kare coin; otherwise GetCreateCoinNum(myId) plain coins
			// are made.
			if(isKare)
			{
				GameObject coinClone=Instantiate(coinObj,transform.position,Quaternion.identity);
				coinClone.GetComponent<Coin>().SetKareCoin();
			}
			else
			{
				for(int i=0;i<charaCreateManagerScript.GetCreateCoinNum(myId);i++)
				{
					Instantiate(coinObj,transform.position,Quaternion.identity);
				}
			}
			
			// Clearing movePower makes the flight in Update follow moveDirec only.
			movePower=Vector3.zero;
			
			transform.rotation=Quaternion.identity;
			
			gakiCommonScript.TapCommon(isLeft);

			SetTextureDirec(moveDirec.x);

			GetComponent<SetCharaScale>().enabled=true;
		}
	}

	/// <summary>
	/// Passes 1 to SetCharaScale for a negative x, and −1 for zero or positive.
	/// </summary>
	private void SetTextureDirec(float DirecX)
	{
		if(DirecX<0)
		{
			GetComponent<SetCharaScale>().SetTextureDirec(1);
		}
		else
		{
			GetComponent<SetCharaScale>().SetTextureDirec(-1);
		}
	}

	/// <summary>
	/// Writes isLeft, isKare (1 or 0) and myId under keys suffixed with saveIndex. Position and
	/// state are not stored.
	/// </summary>
	public void Save(int saveIndex)
	{
		if(isLeft)
		{
			PlayerPrefs.SetInt("isLeft"+saveIndex.ToString(),1);
		}
		else
		{
			PlayerPrefs.SetInt("isLeft"+saveIndex.ToString(),0);
		}
		
		if(isKare)
		{
			PlayerPrefs.SetInt("isKare"+saveIndex.ToString(),1);
		}
		else
		{
			PlayerPrefs.SetInt("isKare"+saveIndex.ToString(),0);
		}
		
		PlayerPrefs.SetInt("myId"+saveIndex.ToString(),myId);
	}
	
	//翌日にロードでカレーになった時
	public void OnIsKare()
	{
		// GakiCommon is fetched here if SetInit has not cached it yet.
		if(gakiCommonScript==null)
		{
			gakiCommonScript=GetComponent<GakiCommon>();
		}
		
		isKare=true;
		gakiCommonScript.InitKareMove();
		GetComponent<SpriteRenderer>().sprite=GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>().GetKareSprite(myId);
	}
}
