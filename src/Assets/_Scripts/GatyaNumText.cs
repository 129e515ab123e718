/*
 * Shows how many items of today's gacha set are owned, or the set's total when isMaxNum is set.
 * SetText counts owned ids in the same per-day ranges that GatyaButton.CheckGatyaComplete uses,
 * always adding the shared id 140. It then picks a number sprite by that count. It runs from Start
 * and is public so it can be called again.
 */
using UnityEngine;

public class GatyaNumText : MonoBehaviour {
	private ZukanManager zukanManagerScript;
	private GameManager gameManagerScript;

	public SpriteRenderer spriteRenderer;
	public Sprite[] numSprite;
	public Sprite[] maxSprite;

	/// <summary>
	/// When true, this renderer shows the fixed set size instead of the owned count.
	/// </summary>
	public bool isMaxNum;

	// Use this for initialization
	void Start () {
		zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
		gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();

		SetText();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SetText(){
		int haveNum = 0;
		// Any day value outside these seven cases leaves the sprite unchanged.
		switch(gameManagerScript.GetNowDay()){
			case GameManager.DAYS.MON:
				for(int index = 99; index <= 104; index++){
					if(zukanManagerScript.IsGet(index)){
						haveNum++;
					}	
				}

				if(zukanManagerScript.IsGet(140)){
					haveNum++;
				}

				// The count indexes numSprite directly; for example, owning 99, 101 and 140 gives
				// numSprite[3].
				if(!isMaxNum){
					spriteRenderer.sprite = numSprite[haveNum];
				} else {
					spriteRenderer.sprite = maxSprite[0];
				}

				break;
			case GameManager.DAYS.TUES:
				for(int index = 105; index <= 110; index++){
					if(zukanManagerScript.IsGet(index)){
						haveNum++;
					}
				}

				if(zukanManagerScript.IsGet(140)){
					haveNum++;
				}

				if(!isMaxNum){
					spriteRenderer.sprite = numSprite[haveNum];
				} else {
					spriteRenderer.sprite = maxSprite[0];
				}
				
				break;
			case GameManager.DAYS.WEDNES:
				for(int index = 111; index <= 116; index++){
					if(zukanManagerScript.IsGet(index)){
						haveNum++;
					}
				}

				if(zukanManagerScript.IsGet(140)){
					haveNum++;
				}

				if(!isMaxNum){
					spriteRenderer.sprite = numSprite[haveNum];
				} else {
					spriteRenderer.sprite = maxSprite[0];
				}
				
				break;
			case GameManager.DAYS.THURS:
				for(int index = 117; index <= 122; index++){
					if(zukanManagerScript.IsGet(index)){
						haveNum++;
					}
				}

				if(zukanManagerScript.IsGet(140)){
					haveNum++;
				}

				if(!isMaxNum){
					spriteRenderer.sprite = numSprite[haveNum];
				} else {
					spriteRenderer.sprite = maxSprite[0];
				}
				
				break;
			case GameManager.DAYS.FRI:
				// Friday and Saturday sets have seven ids plus 140, so counts reach 8 and
				// numSprite needs nine entries. Their total uses maxSprite[1], while the
				// seven-item days use maxSprite[0].
				for(int index = 123; index <= 129; index++){
					if(zukanManagerScript.IsGet(index)){
						haveNum++;
					}
				}

				if(zukanManagerScript.IsGet(140)){
					haveNum++;
				}

				if(!isMaxNum){
					spriteRenderer.sprite = numSprite[haveNum];
				} else {
					spriteRenderer.sprite = maxSprite[1];
				}
				
				break;
			case GameManager.DAYS.SATUR:
				for(int index = 130; index <= 136; index++){
					if(zukanManagerScript.IsGet(index)){
						haveNum++;
					}
				}

				if(zukanManagerScript.IsGet(140)){
					haveNum++;
				}

				if(!isMaxNum){
					spriteRenderer.sprite = numSprite[haveNum];
				} else {
					spriteRenderer.sprite = maxSprite[1];
				}
				
				break;
			case GameManager.DAYS.SUN:
				// Sunday's ids skip 140, which is counted below as on every day, so they are
				// checked one by one.
				if(zukanManagerScript.IsGet(137)){
					haveNum++;
				}

				if(zukanManagerScript.IsGet(138)){
					haveNum++;
				}

				if(zukanManagerScript.IsGet(139)){
					haveNum++;
				}

				if(zukanManagerScript.IsGet(141)){
					haveNum++;
				}

				if(zukanManagerScript.IsGet(142)){
					haveNum++;
				}

				if(zukanManagerScript.IsGet(143)){
					haveNum++;
				}

				if(zukanManagerScript.IsGet(140)){
					haveNum++;
				}

				if(!isMaxNum){
					spriteRenderer.sprite = numSprite[haveNum];
				} else {
					spriteRenderer.sprite = maxSprite[0];
				}
				
				break;
		}
	}
}
