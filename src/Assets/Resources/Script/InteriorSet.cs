/*
 * Shows an interior sprite at full alpha. For myNumber 1 and up, it stays transparent until the
 * shop at myNumber − 1 is sold out. The check runs in Start and whenever SetUpInterior is called
 * again; isShiireSet is passed through but does not change the result.
 */
using UnityEngine;

public class InteriorSet : MonoBehaviour {

	public int myNumber;

	GameManager	gameManagerScript;				//GameManagerのスクリプト

	void Start () {
		gameManagerScript = GameObject.Find( "GameManager" ).GetComponent<GameManager>();
		SetUpInterior();
	}

	void Update () {
		
	}

	public void SetUpInterior( bool isShiireSet = false ) {
		if( myNumber >= 1 ){//２つのところある
			if( gameManagerScript.GetShopState(myNumber - 1) != GameManager.SHOP_STATE.SOLD_OUT ){
				this.GetComponent<SpriteRenderer>().color = new Color( 1f, 1f, 1f, 0f );
			}else if( gameManagerScript.GetShopState(myNumber - 1) == GameManager.SHOP_STATE.SOLD_OUT ){
				InitAlpha( isShiireSet );
			}
		}else{//上記以外
			InitAlpha( isShiireSet );
		}
	}
	void InitAlpha( bool isShiireSet ) {
		this.GetComponent<SpriteRenderer>().color = new Color( 1f, 1f, 1f, 1f );
	}
	//ゲッター
	public int GetMyNumber() {
		return myNumber;
	}
}
