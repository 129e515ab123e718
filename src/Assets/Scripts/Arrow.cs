/*
 * Records whether this sprite is currently held down, for polling.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {

	private bool isTap;		//押されているか

	void OnMouseDown () {
		isTap = true;
	}

	void OnMouseUp () {
		isTap = false;
	}

	public bool GetIsTap () {
		return isTap;
	}
}
