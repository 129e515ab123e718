/*
 * Fades the sprite's alpha from clear to opaque and back to clear once per SetBlackOut call,
 * stepped each frame in Update.
 */
using UnityEngine;

public class BlackOut : MonoBehaviour {

	public float fadeTime = 0.25f;		//暗くなるまでの時間(明るくなるのも同じ)

	private SpriteRenderer spriteRenderer;
	private bool isBlackOut;
	private float blackOutTime;

	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer> ();
		SetAlpha (0.0f);
	}

	void Update () {
		if (!isBlackOut) {
			return;
		}
		blackOutTime += Time.deltaTime;
		// With fadeTime 0.25, alpha rises over the first 0.25 s, falls until 0.5 s, then is reset
		// to 0 and the fade stops.
		if (blackOutTime >= fadeTime * 2.0f) {
			isBlackOut = false;
			SetAlpha (0.0f);
		} else if (blackOutTime < fadeTime) {
			SetAlpha (blackOutTime / fadeTime);
		} else {
			SetAlpha (2.0f - blackOutTime / fadeTime);
		}
	}

	private void SetAlpha (float alpha) {
		Color color = spriteRenderer.color;
		color.a = alpha;
		spriteRenderer.color = color;
	}

	//暗くしてから明るくする
	public void SetBlackOut () {
		isBlackOut = true;
		blackOutTime = 0.0f;
	}
}
