/*
 * Shakes a decorative ball in the machine while SetIsStartMove(true) is in effect. Every 0.1
 * seconds it jumps to a random spot within 10 units of its start position and tilts up to 15
 * degrees from its random base angle.
 */
using UnityEngine;

public class GatyaBall : MonoBehaviour {
	private Vector3 basePosition;

	private float moveTime;

	private bool isStartMove;

	private float baseRotation;

	// Use this for initialization
	void Start () {
		basePosition = transform.position;

		GetComponent<SpriteRenderer>().sprite = GameObject.Find("gacha_anm01").GetComponent<GatyaAnim>().GetBallSprite(Random.Range(0, 3));

		float angle = Random.Range(0f, 360f);
		this.transform.rotation = Quaternion.Euler (0f, 0f, angle);
		baseRotation = angle;
	}

	// Update is called once per frame
	void Update () {
		if (isStartMove){
			Vector3 newPosition = transform.position;

			if(moveTime > 0.1f){
				newPosition.x = basePosition.x + Random.Range(-10f, 10f);
				newPosition.y = basePosition.y + Random.Range(-10f, 10f);

				// Keeps the ball at least 25.5 units right of the camera's x.
				newPosition.x = Mathf.Max(newPosition.x, ((25f+0.5f) + Camera.main.transform.position.x));

				moveTime = 0;
				this.transform.rotation = Quaternion.Euler (0f, 0f, baseRotation + Random.Range(-15f, 15f));
			}

			transform.position = newPosition;

			moveTime += Time.deltaTime;
		}
	}

	public void SetIsStartMove(bool setState){
		isStartMove = setState;

		// Stopping snaps the ball back to the position saved in Start.
		if(!isStartMove){
			transform.position = basePosition;
		}
	}
}
