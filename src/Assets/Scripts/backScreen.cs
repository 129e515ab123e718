using UnityEngine;

public class backScreen : MonoBehaviour {

	/// <summary>
	/// Removes itself as soon as it loads, before Start or Update can run.
	/// </summary>
	void Awake () {
		DestroyImmediate(gameObject);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
