/*
 * Holds an inspector-set file name and index; Start does nothing.
 */
using UnityEngine;

public class SetUIPosition : MonoBehaviour {

	public string fileName;
	public int nameIndex;

	void Start () {
	}
}
