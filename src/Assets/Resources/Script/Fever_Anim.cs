/*
 * Plays the fever animation while CharaCreateManager reports fever. The fever count, truncated to
 * an int, picks the frame, and a count past the last frame leaves the previous sprite showing.
 * Outside fever the sprite is made fully transparent rather than disabled.
 */
using UnityEngine;

public class Fever_Anim : MonoBehaviour {

	public Sprite[]				feverAnim;	//FEVERアニメーション
	CharaCreateManager			managerScript;
	SpriteRenderer				spriteRenderer;

	void Start () {
		managerScript = GameObject.Find( "CharaCreateManager" ).GetComponent<CharaCreateManager>();
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	void Update () {
		//描画
		if( managerScript.GetIsfever() == true ){
			spriteRenderer.color = new Color( 1f, 1f, 1f, 1f );
			int id = (int)managerScript.GetFeverCount();
			if( id < feverAnim.Length ){
				spriteRenderer.sprite = feverAnim[id];
			}
		}else{
			spriteRenderer.color = new Color( 1f, 1f, 1f, 0f );
		}
	}
}
