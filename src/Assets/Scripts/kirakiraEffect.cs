using UnityEngine;

public class kirakiraEffect : MonoBehaviour {

	//画像
	SpriteRenderer spriteRenderer;
	public Sprite[] effectSprite;

	//アニメーション関連
	float animTime;

	// Use this for initialization
	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		animTime += Time.deltaTime;
		// Plays at 11 frames per second and destroys itself after the last frame. For example, 5
		// sprites last about 0.45 s.
		float t = animTime * 11.0f;
		if ((int)t < effectSprite.Length) {
			spriteRenderer.sprite = effectSprite[(int)t];
		} else {
			Destroy(gameObject);
		}
	}
}
