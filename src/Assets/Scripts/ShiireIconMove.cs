using UnityEngine;

public class ShiireIconMove : MonoBehaviour 
{
	// 動的変数
	private float moveTime;
	private bool  isChageScale;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Every 0.8 s the flag flips and SetScale is sent to this object and its children.
		// Receivers without the method are skipped.
		moveTime += Time.deltaTime;

		// 子供にスケール変更状態を送る
		if (moveTime > 0.8f)
		{
			if (isChageScale)
			{
				isChageScale = false;
			}
			else
			{
				isChageScale = true;
			}
			this.transform.BroadcastMessage("SetScale", isChageScale, SendMessageOptions.DontRequireReceiver);

			moveTime = 0.0f;
		}
	}
}
