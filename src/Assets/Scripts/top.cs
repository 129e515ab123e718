/*
 * Plays a startup sound, then starts loading scene index 1 in the background.
 */
using UnityEngine;

public class top : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.PRIRIMEX);
		Application.LoadLevelAsync(1);
	}
}
