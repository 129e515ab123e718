/*
 * Slides the camera along x toward the room picked by SetState, at a constant speed that covers
 * the full distance between rooms in moveTime.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour {

	public enum CAMERA_MOVE {
		RIGHT_MOVE,		//右の部屋へ
		LEFT_MOVE,		//左の部屋へ
	}

	public float leftPositionX = 0.0f;		//左の部屋のカメラ位置
	public float rightPositionX = 640.0f;	//右の部屋のカメラ位置
	public float moveTime = 0.25f;			//移動にかかる時間

	private float targetX;

	void Start () {
		targetX = transform.position.x;
	}

	void Update () {
		Vector3 pos = transform.position;
		// With 640 px and 0.25 s, the speed is 2560 px/s; Min and Max make the camera stop exactly
		// on targetX.
		float move = (rightPositionX - leftPositionX) / moveTime * Time.deltaTime;
		if (pos.x < targetX) {
			pos.x = Mathf.Min (pos.x + move, targetX);
		} else {
			pos.x = Mathf.Max (pos.x - move, targetX);
		}
		transform.position = pos;
	}

	public void SetState (CAMERA_MOVE move) {
		if (move == CAMERA_MOVE.RIGHT_MOVE) {
			targetX = rightPositionX;
		} else {
			targetX = leftPositionX;
		}
	}
}
