/*
 * Animates a won item in three phases marked by isBound and isUp. It hops from its start height,
 * then bounces sideways while spinning until its jump power decays below a threshold. Finally it
 * flies toward a goal point fixed relative to the camera, shrinking as it goes. At the goal it
 * spawns an Effect with its sprite and destroys itself. A constant pull of 20 per frame applies in
 * every phase.
 */
using UnityEngine;

public class Goods : MonoBehaviour {
	private Vector3 movePower = Vector3.zero;

	public GameObject effectObj;

	private Vector3 baseGoalPosition = new Vector3(228.0f, -361.0f, 0f);
	private Vector3 goalPosition = Vector3.zero;
	private float moveSpeed = 150f;

	private bool isUp = false;

	private float floorPositionY;

	private float startJumpPower;

	private float newRotationY;
	private float newRotationZ;

	private float rotationTime;
	private float boundNum;
	private bool isBound;

	public void SetInit(int id){
		GetComponent<SpriteRenderer>().sprite = GameObject.Find("ZukanManager").GetComponent<ZukanManager>().GetSprite(id);
	}

	// Use this for initialization
	void Start () {
		floorPositionY = transform.position.y;

		// boundNum is 785, which sits 40 below the start power of 825. Each floor hit scales the
		// power by 0.98, giving 808.5, 792.33, then 776.48, so the third landing ends the
		// bouncing.
		startJumpPower = 700.0f + 125f;
		boundNum = startJumpPower - 40f;
		
		movePower.y = startJumpPower;
	}
	
	// Update is called once per frame
	void Update () {
		goalPosition = baseGoalPosition + new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0f);

		Vector3 newPosition = transform.position;

		if(!isUp){
			if(!isBound){
				transform.rotation = Quaternion.Euler (0, 0, newRotationZ);
				// The angle is computed after it is applied, so each frame shows the previous
				// frame's wobble.
				newRotationZ = Mathf.Sin(rotationTime * 40f) * 180f * Time.deltaTime;
				rotationTime += Time.deltaTime;
				
				if(newPosition.y < floorPositionY){
					startJumpPower = startJumpPower * 0.98f;
					movePower.y = startJumpPower;
					movePower.x = Random.Range(100f, 130f);
					if(Random.Range(0f, 100f) < 50f){
						movePower.x *= -1;
					}
					isBound = true;
					transform.rotation = Quaternion.identity;
				}
			} else {
				// The bounce phase adds 10 more per frame on top of the shared pull below, which
				// makes the hops shorter.
				movePower.y -= 10;
				
				transform.rotation = Quaternion.Euler (0, newRotationY, 0);
				newRotationY += 280f * Time.deltaTime;
				
				if(newPosition.y < floorPositionY){
					
					movePower.x = movePower.x * 0.93f;
					startJumpPower = startJumpPower * 0.98f;
					movePower.y = startJumpPower;
					
					if(startJumpPower < boundNum){
						isUp = true;
						transform.rotation = Quaternion.identity;
					}
				}

				// Reverses sideways motion when the item is past the CharaData x limits.
				if(newPosition.x < CharaData.deadPointMin.x || newPosition.x > CharaData.deadPointMax.x){
					movePower.x *= -1;
				}
			}
		} else {
			Vector3 moveDir = goalPosition - newPosition;
			moveDir.Normalize();

			// Homing adds the direction to the velocity each frame and also steps 180 units per
			// second straight at the goal.
			movePower += moveDir * moveSpeed;
			
			newPosition += moveDir * (moveSpeed * 1.2f) * Time.deltaTime;

			Vector3 newScale = transform.localScale;
			newScale.x -= 1.5f * Time.deltaTime;
			newScale.y -= 1.5f * Time.deltaTime;

			newScale.x = Mathf.Max(newScale.x, 0.6f);
			newScale.y = Mathf.Max(newScale.y, 0.6f);

			transform.localScale = newScale;

			if(Vector3.Distance(goalPosition, newPosition) < 50f){
				GameObject effect = Instantiate(effectObj, goalPosition + new Vector3(Random.Range(-10f, 10f), Random.Range(-10f, 10f), 0f), Quaternion.identity);
				effect.GetComponent<Effect>().SetInit(GetComponent<SpriteRenderer>().sprite, new Vector3(0.0f, 0.0f, 0.0f));
				
				Destroy(this.gameObject);
			}
		}

		movePower.y -= 20;

		newPosition += movePower * Time.deltaTime;

		transform.position = newPosition;
	}
}
