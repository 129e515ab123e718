/*
 * Shows the complete badge fully opaque when today's gacha set is marked complete, and hides it
 * otherwise. It starts hidden, checks once in Start and is refreshed by
 * GatyaButton.CheckGatyaComplete.
 */
using UnityEngine;

public class SetComplete : MonoBehaviour {
	private GameManager gameManagerScript;
	private SpriteRenderer spriteRenderer;
	private ZukanManager zukanManagerScript;
	private ZukanDetailManager zukanDetailManagerScript;

	// Use this for initialization
	void Start () {
		zukanDetailManagerScript = GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>();
		gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();
		zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
		spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.color = new Color(1f, 1f, 1f, 0f);
		SetAlpha();
	}

	public void SetAlpha(){
		// The integer value of GetNowDay is the set index, matching the day order GatyaButton
		// uses.
		if( zukanDetailManagerScript.GetIsGatyaComplete((int)gameManagerScript.GetNowDay())){
			spriteRenderer.color = new Color(1f, 1f, 1f, 1f);
		} else {
			spriteRenderer.color = new Color(1f, 1f, 1f, 0f);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
