/*
 * Makes a piece of trash that, when pressed during play, is flung upward and to a random side. It
 * reports the tap to GomiCreateManager, plays a sound, and strips its collider components so it
 * cannot be hit again. Update then spins it, pulls it down and destroys it below y -600. SetSprite
 * picks its sprite by index from GomiCreateManager, and GetSpriteIndex returns that index.
 */
using UnityEngine;

public class Trash : MonoBehaviour {
	private bool isTap = false;

	private Vector3 movePower = Vector3.zero;
	private float rotationZ = 0.0f;

	private GameManager gameManagerScript;

	private int spriteIndex = 0;

	//シーン開始
	void Start () {
		gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

	/// <summary>
	/// Stores the index so GetSpriteIndex can report which sprite this trash shows.
	/// </summary>
	public void SetSprite(int setIndex) {
		spriteIndex = setIndex;
		this.GetComponent<SpriteRenderer>().sprite = GameObject.Find("GomiCreateManager").GetComponent<GomiCreateManager>().GetGomiSprite(spriteIndex);
	}

	public int GetSpriteIndex() {
		return spriteIndex;
	}

	void Update() {
		if(isTap == true) {
			//回転
			this.transform.rotation = Quaternion.Euler (0.0f, 0.0f, rotationZ);
			// Spins against the sign of its horizontal speed at 400 degrees per second, so a piece
			// thrown right turns clockwise.
			if(movePower.x > 0.0f) {
				rotationZ -= 400.0f * Time.deltaTime;
			} else {
				rotationZ += 400.0f * Time.deltaTime;
			}
			//移動
			Vector3 position = this.transform.position;
			// Vertical speed drops by 100 each frame; for example, a launch speed of 1000 turns
			// downward after 10 frames.
			movePower.y -= 100.0f;
			position += movePower * Time.deltaTime;
			this.transform.position = position;
			//破棄
			if(this.transform.position.y < -600.0f) {
				Destroy(this.gameObject);
			}
		}
	}

	//ヒット中
	void OnMouseOver() {
		if(gameManagerScript.GetGameState() == GameManager.GAME_STATE.TITLE) {
			return;
		}

		// Holding the button while hovering counts, not only a fresh press; isTap keeps the fling
		// from happening more than once.
		if(Input.GetMouseButton(0) == true && isTap == false) {
			isTap = true;
			//移動
			movePower.y = Random.Range(800.0f, 1500.0f);
			movePower.x = Random.Range(300.0f, 900.0f);
			// Even odds: a roll of 0 to 49 sends it left.
			if(Random.Range(0, 100) < 50) {
				movePower.x *= -1.0f;
			}

			GomiCreateManager gomiCreateManager = GameObject.Find("GomiCreateManager").GetComponent<GomiCreateManager>();
			gomiCreateManager.AddTapNum(this.transform.position);
			// ゴミ発生びカウントを減らす
			gomiCreateManager.SubTrashCreateCount();
			// セリフ再生
			GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.CLEEN);

			// Removing the colliders stops any further OnMouseOver hits while it flies off screen.
			Destroy(this.GetComponent<SetCollider>());
			Destroy(this.GetComponent<BoxCollider2D>());
			Destroy (this.GetComponent<SetCharaScale>());
		}
	}
}
