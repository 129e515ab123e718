/*
 * After SetIsMove, the marker grows at 0.5/s for 0.1 s (+0.05), shrinks at 1/s until 0.15 s
 * (-0.05), then fixes at scale 1 with z 0. Without SetIsMove it never changes.
 */
using UnityEngine;

public class SoldOut : MonoBehaviour 
{
	// 動作をすればtrue
	private bool isMove;
	private float moveTime;

	// Use this for initialization
	void Start () 
	{
	
	}

	public void SetIsMove()
	{
		isMove = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (isMove)
		{
			Vector3 scale = this.transform.localScale;
			if (moveTime < 0.1f)
			{
				scale += new Vector3(0.5f, 0.5f, 0.0f) * Time.deltaTime;
			}
			else if (moveTime < 0.15f)
			{
				scale -= new Vector3(1.0f, 1.0f, 0.0f) * Time.deltaTime;
			}
			
			if (moveTime > 0.15f)
			{
				scale = new Vector3(1.0f, 1.0f, 0.0f);
			}
			
			this.transform.localScale = scale;
			moveTime += Time.deltaTime;
		}
	}
}
