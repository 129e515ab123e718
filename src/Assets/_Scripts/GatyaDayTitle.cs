using UnityEngine;

public class GatyaDayTitle : MonoBehaviour {
	public Sprite[] dayTitleSprite;

	private GameManager gameManagerScript;

	private SpriteRenderer spriteRenderer;

	// Use this for initialization
	void Start () {
		gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		// The sprite is read each frame, so a day change shows up at once. dayTitleSprite needs
		// one entry per day value.
		spriteRenderer.sprite = dayTitleSprite[(int)gameManagerScript.GetNowDay()];
	}
}
