/*
 * Animates one money or gacha coin. The coin bounces on the floor where it spawned, then flies to
 * a counter position that follows the camera. On arrival it credits GameManager, spawns a fading
 * Effect copy of its sprite, plays a sound and destroys itself. Its value is registered as
 * unacquired in Start and taken back off on arrival, so GameManager can count coins still in
 * flight when it saves. isGatyaCoin chooses between gacha coins and money at every step.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

	private bool		isUp       = false;				//上がるフラグ
	private Vector3		movePower  = Vector3.zero;		//移動力
	private Vector3		baseGoalPosition = new Vector3( -73.5f, 535.5f, 0f );	//基本位置
	private Vector3		goalPosition  = Vector3.zero;	//目標位置
	private float		floorPositionY;					//床のポジション
	private float		moveSpeed = 150f;				//目標移動速度
	private float		startJumpPower;					//スタートジャンプ力
	private float		newRotationY;					//Y軸回転
	private float		boundNum;						//跳ね返る限界数値
	public int			oneCoinMoney = 100;				//1コイン売却時のお金
	public GameObject	effectObj;						//エフェクトオブジェクト
	public bool			isGatyaCoin;					//ガチャコインかのフラグ

	private GameManager	gameManagerScript;				//ゲームマネージャスクリプト

	void Start () {
		floorPositionY = transform.position.y;								//床のポジションをセット
		startJumpPower = Random.Range( 250f, 600f );						//ジャンプ力(高さ)
		// The bounce ends once the jump power has decayed 15 below its start value. Each floor hit
		// multiplies it by 0.98, so a start of 400 goes 392, then 384.16, which is under 385, and
		// the coin starts flying up after the second hit.
		boundNum = startJumpPower - 15f;							
		movePower.y = startJumpPower;
		movePower.x = Random.Range( 50f, 80f );								//ジャンプ力(横)
		// Random.Range with ints gives 0 to 99, so half the coins head left.
		if( Random.Range( 0, 100 ) < 50 ) { movePower.x *= -1; }			//左右方向の保険
		gameManagerScript = GameObject.Find( "GameManager" ).GetComponent<GameManager>();
		if( isGatyaCoin == true ){
			baseGoalPosition = new Vector3( -73f, 489f, 0f );
			gameManagerScript.AddUnacquiredGatyaCoin( oneCoinMoney );
		}else{
			gameManagerScript.AddUnacquiredMoney( oneCoinMoney );
		}
	}

	/// <summary>
	/// Sets the coin's value to 1. Both the unacquired amount registered in Start and the amount
	/// credited on arrival read this value.
	/// </summary>
	public void SetKareCoin() {
		oneCoinMoney = 1;
	}
	
	void Update () {
		// The goal is recomputed every frame from the camera position, so coins head for a spot
		// fixed on screen even while the camera scrolls.
		goalPosition = baseGoalPosition + new Vector3( Camera.main.transform.position.x, Camera.main.transform.position.y, 0f );
		
		Vector3 newPosition = transform.position;
		if( isUp == false ){
			transform.rotation = Quaternion.Euler( 0f, newRotationY, 0f );
			newRotationY += 200f * Time.deltaTime;
			// Dropping below the floor relaunches the coin upward with the decayed jump power; its
			// position is not clamped to the floor.
			if( newPosition.y < floorPositionY ){
				startJumpPower *= 0.98f;
				movePower.y = startJumpPower;
				if( startJumpPower < boundNum ){
					isUp = true;
					transform.rotation = Quaternion.identity;
				}
			}
			movePower.x *= 0.99f;									//横方向速度の減衰
		}else{
			// Each frame adds moveSpeed (150) toward the goal to the velocity, not scaled by frame
			// time. It also moves the position directly toward the goal at 180 units per second,
			// and gravity below still applies in this phase.
			Vector3 diff = goalPosition - newPosition;
			diff.Normalize();
			movePower += diff * moveSpeed;
			
			newPosition += diff * ( moveSpeed * 1.2f ) * Time.deltaTime;
			// Within 50 units of the goal the coin is collected. The balance is credited, a fading
			// copy spawns near the goal, the unacquired amount registered in Start is taken back,
			// and the object is destroyed.
			if( Vector3.Distance( goalPosition, newPosition ) < 50f ){	//削除＋追加
				if( isGatyaCoin == false ){
					GameObject.Find("GameManager").GetComponent<GameManager>().AddMoney( oneCoinMoney );
				}else{
					GameObject.Find("GameManager").GetComponent<GameManager>().AddGatyaCoin( oneCoinMoney );
				}
				
				//エフェクトオブジェ
				GameObject efc = Instantiate( effectObj, goalPosition + new Vector3( Random.Range( -10f, 10f ), Random.Range( -10f, 10f ), 0f ), Quaternion.identity );
				efc.GetComponent<Effect>().SetInit( this.GetComponent<SpriteRenderer>().sprite, transform.localScale );
				if( isGatyaCoin == false ){
					gameManagerScript.AddUnacquiredMoney( -oneCoinMoney );
					GameObject.Find( "SoundManager" ).GetComponent<SoundManager>().PlaySE( SoundManager.SE.MONEY );
				}else{
					gameManagerScript.AddUnacquiredGatyaCoin( -oneCoinMoney );
					GameObject.Find( "SoundManager" ).GetComponent<SoundManager>().PlaySE( SoundManager.SE.GATYA_COIN );
				}
				Destroy( this.gameObject );
			}
		}
		// Gravity of 25 per frame, not scaled by frame time, applies in both the bounce and the
		// flight phase.
		movePower.y -= 25f;							//落下する
		newPosition += movePower * Time.deltaTime;	//移動力によって移動する

		transform.position = newPosition;
	}
}
