/*
 * Animates one confetti piece. Start picks a random sprite, size, launch velocity, gravity, spin
 * direction and sway style. Update then moves it each frame until it drops below y -600 and
 * destroys itself.
 */
using UnityEngine;

public class Confetti : MonoBehaviour {
	private Vector3 movePower = Vector3.zero;

	public Sprite[] colorSprite;

	private float moveTime;
	private float gravity;

	private float rotationTime;
	private float rotationMoveSpeed;
	private bool randomRotationMove;

	private float randomSwingRangeX = 0;
	private float randomSwingSpeedX = 0;
	private bool randomSwingMove;

	// Use this for initialization
	void Start () {
		// The int overload of Random.Range excludes its upper bound, so only sprites 0 to 2 are
		// used and colorSprite needs at least three entries.
		GetComponent<SpriteRenderer>().sprite = colorSprite[Random.Range(0, 3)];

		float size = Random.Range(0.5f, 1.3f);
		transform.localScale = new Vector3(size, size, size);

		movePower = new Vector3(Random.Range(0f, 250f), Random.Range(300f, 600f), 0f);
		if(Random.Range(0f, 100f) < 50f){
			movePower.x *= -1f;
		}

		gravity = Random.Range(10f, 20f);

		rotationMoveSpeed = Random.Range(500f, 1000f);
		if(Random.Range(0f, 100f) < 50f){
			randomRotationMove = true;
		}

		randomSwingRangeX = Random.Range(100f, 400f);
		randomSwingSpeedX = Random.Range(5f, 30f);
		if(Random.Range(0f, 100f) < 50f){
			randomSwingMove = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 newPosition = transform.position;
		// Gravity is taken off once per frame rather than scaled by time. With a y power of 450
		// and gravity 15, the piece starts falling after 30 frames.
		movePower.y -= gravity;

		if(randomRotationMove) {
			transform.rotation = Quaternion.Euler (0, 0, rotationTime * rotationMoveSpeed);
		} else {
			transform.rotation = Quaternion.Euler (0, 0, rotationTime * -rotationMoveSpeed);
		}
		rotationTime += Time.deltaTime;

		// Sideways sway runs only while falling, and moveTime advances only here, so the wave's
		// phase starts at zero from the peak.
		if(movePower.y < 0f){

			if(randomSwingMove) {
				newPosition.x += Mathf.Sin(moveTime * randomSwingSpeedX) * randomSwingRangeX * Time.deltaTime;
			}else {
				newPosition.x += Mathf.Cos(moveTime * randomSwingSpeedX) * randomSwingRangeX * Time.deltaTime;
			}

			moveTime += Time.deltaTime;
		}

		newPosition += movePower * Time.deltaTime;

		transform.position = newPosition;

		if(transform.position.y < -600f){
			Destroy(gameObject);
		}
	}
}
