/*
 * Makes the button pulse by toggling its scale between 1 and 1.02 every 0.8 seconds, sending the
 * new state to itself and its children through a SetScale message.
 */
using UnityEngine;

public class GatyaButtonMove : MonoBehaviour {

	private float moveTime;
	private bool isChageScale;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		moveTime += Time.deltaTime;

		if(moveTime > 0.8f){
			if(isChageScale){
				isChageScale = false;
				transform.localScale = new Vector3(1f, 1f, 1f);
			} else {
				isChageScale = true;
				transform.localScale = new Vector3(1.02f, 1.02f, 1.02f);
			}

			transform.BroadcastMessage("SetScale", isChageScale, SendMessageOptions.DontRequireReceiver);

			moveTime = 0;
		}
	}
}
