/*
 * Drops a gacha ball sprite. Start remembers the spawn point and a random tilt and plays a drop
 * sound. Each frame the ball falls faster and faster while jittering sideways and in rotation
 * around those remembered values. SetInit picks one of three ball sprites from the star count that
 * ZukanDetailManager reports for an id.
 */
using UnityEngine;

public class Ball : MonoBehaviour {

	Vector3 movePower = Vector3.zero;
	Vector3 basePosition = Vector3.zero;			//基本ポジション
	float   baseRotation = 0.0f;					//基本回転値
	float moveTime = 0;				//移動時間

	void Start () {
		basePosition = this.transform.position;
		float newRotation = Random.Range( 0f, 360f );
		this.transform.rotation = Quaternion.Euler( new Vector3( 0f, 0f, newRotation ) );
		this.baseRotation = newRotation;
		GameObject.Find( "SoundManager" ).GetComponent<SoundManager>().PlaySE( SoundManager.SE.GATYA_DROP );
	}
	public void SetInit( int id ) {
		// A star count of 1 or less picks sprite 0, 2 to 3 picks sprite 1, and 4 or more picks
		// sprite 2; for example, a 3-star id gets sprite 1.
		if( GameObject.Find( "ZukanDetailManager" ).GetComponent<ZukanDetailManager>().GetStarNum( id ) <= 1 ){
			this.GetComponent<SpriteRenderer>().sprite = GameObject.Find( "gacha_anm01" ).GetComponent<GatyaAnim>().GetBallSprite( 0 );
		}else if( GameObject.Find( "ZukanDetailManager" ).GetComponent<ZukanDetailManager>().GetStarNum( id ) <= 3 ){
			this.GetComponent<SpriteRenderer>().sprite = GameObject.Find( "gacha_anm01" ).GetComponent<GatyaAnim>().GetBallSprite( 1 );
		}else{
			this.GetComponent<SpriteRenderer>().sprite = GameObject.Find( "gacha_anm01" ).GetComponent<GatyaAnim>().GetBallSprite( 2 );
		}
	}
	void Update () {
		Vector3 newPosition = this.transform.position;
		// About every 0.05 seconds the x position snaps to the base x plus up to ±10, and the tilt
		// snaps to the base angle ±15, so the shake stays centred on the spawn column instead of
		// drifting.
		if( moveTime > 0.05 ){
			newPosition.x = basePosition.x + Random.Range( -10f, 10f );
			this.transform.rotation = Quaternion.Euler( new Vector3( 0f, 0f, baseRotation + Random.Range( -15f, 15f ) ) );
			moveTime = 0;
		}
		moveTime += Time.deltaTime;
		// Downward speed grows by 4000 units per second every second, so after 0.5 seconds the
		// ball falls at 2000 units per second.
		movePower.y -= 4000f * Time.deltaTime;
		newPosition += movePower * Time.deltaTime;

		this.transform.position = newPosition;
	}
}
