/*
 * Fades a sweets display sprite out while its stock flag is off. Alpha drops by 1 per second until
 * it reaches 0, so a fully visible sprite vanishes in about one second. The sprite starts
 * invisible unless the flag was already set before Start, and DagashiManager flips the flag from
 * outside. Turning the flag back on stops the fade but does not restore the alpha.
 */
using UnityEngine;

public class DagashiObj : MonoBehaviour {

	bool isShiireActive = false;		//仕入れがアクティブか

	void Start () {
		InitAlpha( false );
	}
	
	void Update () {
		//仕入れが非アクティブだったら徐々に消す
		if( isShiireActive == false ){
			Color spColor = this.GetComponent<SpriteRenderer>().color;
			// Once the sprite is fully transparent, the per-frame work is skipped.
			if( spColor.a == 0f ){
				return;
			}
			spColor.a -= 1f * Time.deltaTime;
			if( spColor.a < 0f ){
				spColor.a = 0f;
			}
			this.GetComponent<SpriteRenderer>().color = spColor;
		}
	}

	//初期化
	void InitAlpha( bool isShiireSet ) {
		if( isShiireSet == true ){		//商品セットから
			this.GetComponent<SpriteRenderer>().color = new Color( 1f, 1f, 1f, 1f );
			isShiireActive = true;
		}else{		//生成
			if( isShiireActive == false ){
				this.GetComponent<SpriteRenderer>().color = new Color( 1f, 1f, 1f, 0f );
			}
		}
	}
	//仕入れがアクティブか
	public bool GetIsShiireActive() {
		return isShiireActive;
	}
	//仕入れアクティブセッター
	public void SetIsShiireActive( bool setState ) {
		isShiireActive = setState;
	}
}
