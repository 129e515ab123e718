/*
 * Shows the current weekday sprite and gives it a short side-to-side shake whenever the sprite is
 * set. SetSprite indexes daysSprite by the DAYS value, so the array order must match the enum
 * starting at MON, and it starts the shake. Update swings the sprite sideways for 0.45 seconds,
 * then puts it back at its start x plus the camera's current x.
 */
using UnityEngine;

public class Days : MonoBehaviour {

	public Sprite[]				daysSprite;						//曜日のスプライトを格納する配列
	SpriteRenderer				spriteRenderer;					//スプライトレンダラー
	bool						isMove;						//動いているか
	Vector3						basePosition;					//基本ポジション
	float						moveTime;						//移動時間

	void Start () {
		if( spriteRenderer == null ){
			spriteRenderer = GetComponent<SpriteRenderer>();
		}
		SetSprite( GameObject.Find("GameManager").GetComponent<GameManager>().GetNowDay() );
		basePosition = this.transform.position;
	}
	
	void Update () {
		//動いているか
		if( isMove == true ){
			Vector3 days_position = this.transform.position;
			// Horizontal speed follows sin(30·t)·100. Over 0.45 seconds that covers 13.5 radians,
			// a little more than two full swings.
			days_position += ( new Vector3( Mathf.Sin( moveTime * 30f ) * 100f, 0f, 0f ) ) * Time.deltaTime;
			moveTime += Time.deltaTime;
			if( moveTime > 0.45f ){
				// Adding the camera's current x to the saved start x places the label relative to
				// where the camera now is; y is used unchanged.
				days_position = new Vector3( basePosition.x + Camera.main.transform.position.x, basePosition.y, 0f );
				moveTime = 0f;
				isMove = false;
			}
			this.transform.position = days_position;
		}
	}
	//スプライトのセット
	public void SetSprite( GameManager.DAYS setDays ) {
		if( spriteRenderer == null ){
			spriteRenderer = GetComponent<SpriteRenderer>();
		}
		spriteRenderer.sprite = daysSprite[(int)setDays];
		isMove = true;
	}
}
