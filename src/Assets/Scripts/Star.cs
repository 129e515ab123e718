/*
 * While its sprite is named cmn_star01, the star pulses. It grows at 1/s for 0.2 s, shrinks at 2/s
 * until 0.3 s, then holds scale 1 until moveTime passes 5 s and the cycle restarts.
 */
using UnityEngine;

public class Star : MonoBehaviour 
{
	SpriteRenderer spriteRenderer;

	// 常時スケール用の変数
	private float moveTime;

	// 星のオブジェクトのインデックス番号
	public int myIndex;

	// Use this for initialization
	void Start () 
	{
		spriteRenderer = this.GetComponent<SpriteRenderer> ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// 点滅表示させる
		if (spriteRenderer.sprite.name == "cmn_star01")
		{
			Vector3 scale = this.transform.localScale;
			if (moveTime < 0.2f)
			{
				scale += new Vector3(1.0f, 1.0f, 0.0f) * Time.deltaTime;
			}
			else if (moveTime < 0.3f)
			{
				scale -= new Vector3(2.0f, 2.0f, 0.0f) * Time.deltaTime;
			}
			
			if (moveTime > 0.3f)
			{
				scale = new Vector3(1.0f, 1.0f, 0.0f);
			}

			// Resetting here makes the cycle last about 5 s, of which only the first 0.3 s
			// animates.
			if (moveTime > 5.0f)
			{
				moveTime = 0.0f;
			}
			
			this.transform.localScale = scale;
			moveTime += Time.deltaTime;
		}
	}

	public int GetIndex()
	{
		return myIndex;
	}
}
