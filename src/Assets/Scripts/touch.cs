using UnityEngine;

public class touch : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Every press sends ShowInterstitial to AdCrops, which must exist in the scene.
		if (Input.GetMouseButtonDown(0)) {
			GameObject.Find("AdCrops").SendMessage("ShowInterstitial");
		}
	}
}
