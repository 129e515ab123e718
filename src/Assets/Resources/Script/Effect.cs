/*
 * Runs a short visual effect on a sprite. SetInit copies the given sprite and briefly detaches the
 * object, so the scale is applied in world terms and then kept when it is re-parented. The normal
 * mode grows the scale by 20 per second while alpha falls by 8 per second, so a fully opaque
 * effect is destroyed after about an eighth of a second. The omoideEffect mode instead pulses
 * scale and alpha on a sine and is never destroyed here.
 */
using UnityEngine;

public class Effect : MonoBehaviour {
	
	SpriteRenderer spriteRenderer;
	public bool omoideEffect;
	public float moveTime = 0;

	public void SetInit( Sprite setSprite, Vector3 setScale ) {
		// spriteRenderer is only assigned here, so SetInit must run before the first Update.
		spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = setSprite;
		Transform parent = transform.parent;
		transform.parent = null;
		transform.localScale = setScale;
		transform.SetParent( parent );
	}
	public void SetOrder( int setNum ) {
		GetComponent<SpriteRenderer>().sortingOrder = setNum;
	}

	void Start () {
	}
	
	void Update () {
		if( !omoideEffect ){
			Vector3 newScale = transform.localScale;
			newScale.x += 20f * Time.deltaTime;
			newScale.y += 20f * Time.deltaTime;
			transform.localScale = newScale;
			Color newColor = spriteRenderer.color;
			newColor.a-= 8f * Time.deltaTime;
			spriteRenderer.color = newColor;
			if( newColor.a < 0f ){
				Destroy( this.gameObject );
			}
		}else{
			Vector3 newScale = transform.localScale;
			newScale.x += Mathf.Sin( moveTime ) * 0.05f * Time.deltaTime;
			newScale.y += Mathf.Sin( moveTime ) * 0.05f * Time.deltaTime;
			transform.localScale = newScale;
			Color newColor = spriteRenderer.color;
			// Alpha changes by −0.5·sin(t) per second. It falls while the sine is positive and
			// rises back while it is negative, giving a slow pulse with a period of about 6.3
			// seconds.
			newColor.a-= ( Mathf.Sin( moveTime ) * 0.5f ) * Time.deltaTime;
			spriteRenderer.color = newColor;
			moveTime += Time.deltaTime;
		}
	}
}
