/*
 * Blinks an Image: opaque for 3 s, then transparent for 0.5 s, then it restarts. The frame that
 * resets moveTime keeps the previous alpha.
 */
using UnityEngine;

using UnityEngine.UI;

public class TapStart : MonoBehaviour 
{
	private float moveTime;
	private Image image;	// タップスタートの◯をα値調整する用イメージ

	// Use this for initialization
	void Start () 
	{
		image = GetComponent<Image>();
	}

	// 三秒に一度点滅する
	void Update () 
	{
		moveTime += Time.deltaTime;
		Color color = image.color;
		if (moveTime < 3.0f)
		{
			color.a = 1.0f;
		}
		else if (moveTime < 3.5f)
		{
			color.a = 0.0f;
		}
		else
		{
			moveTime = 0.0f;
		}
		
		image.color = color;
	}
}
