/*
 * Shows an extra sweets sprite only once the shop at myShopNum is sold out, copying the parent's
 * sprite colour every frame so it fades along with the parent. Otherwise the sprite is kept fully
 * transparent.
 */
using UnityEngine;

public class EextendDagashiObj : MonoBehaviour {

	public int			myShopNum;			//自身の店番号
	GameManager			gameManagerScript;

	void Start () {
		gameManagerScript = GameObject.Find( "GameManager" ).GetComponent<GameManager>();
	}
	
	void Update () {
		if( gameManagerScript.GetShopState( myShopNum ) == GameManager.SHOP_STATE.SOLD_OUT ){
			this.GetComponent<SpriteRenderer>().color = transform.parent.GetComponent<SpriteRenderer>().color;
		}else{
			this.GetComponent<SpriteRenderer>().color = new Color( 1f, 1f, 1f, 0f );
		}
	}
}
