using UnityEngine;

public class nendWebView : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void Show() {
	}

	private void Hide() {
	}

	/// <summary>
	/// Reload interval in seconds, adjustable in the Inspector.
	/// </summary>
	public float reloadSec = 30.0f;
	private void Reload() {
	}

	void OnApplicationQuit() {
	}
}
