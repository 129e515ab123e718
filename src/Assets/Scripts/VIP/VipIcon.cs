/*
 * Each frame, shows the sprite only while GameManager.isVIP is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class VipIcon : MonoBehaviour {

	//VIPアイコン制御用クラス
	public SpriteRenderer spriteRender;

	void Start() {

	}


	void Update() {
		spriteRender.enabled = GameManager.isVIP;
	}
}
