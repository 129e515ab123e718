/*
 * Draws prize ids at random, without replacement, from a box that is filled lazily from boxId, and
 * saves what remains in PlayerPrefs under keys built from the object's name.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoxGacha : MonoBehaviour {

	public int[] boxId;			//この曜日の景品(図鑑ID)

	private List<int> inBox;	//箱に残っている景品

	//最初は全部入っている
	private void SetBox () {
		if (inBox == null) {
			inBox = new List<int> (boxId);
		}
	}

	public bool IsEmpty () {
		SetBox ();
		return inBox.Count == 0;
	}

	//ランダムに一つ取り出す
	public int GetInBox () {
		SetBox ();
		// The box must not be empty here, or indexing inBox throws; IsEmpty tells callers.
		int index = Random.Range (0, inBox.Count);
		int id = inBox[index];
		inBox.RemoveAt (index);
		return id;
	}

	//保存 キーは自分のオブジェクト名から
	public void Save () {
		SetBox ();
		PlayerPrefs.SetInt (gameObject.name + "Count", inBox.Count);
		for (int i = 0; i < inBox.Count; i++) {
			PlayerPrefs.SetInt (gameObject.name + i.ToString (), inBox[i]);
		}
	}

	//読込
	public void Load () {
		// With no saved count, inBox is left as it was, so SetBox later fills it from boxId.
		if (!PlayerPrefs.HasKey (gameObject.name + "Count")) {
			return;
		}
		inBox = new List<int> ();
		int count = PlayerPrefs.GetInt (gameObject.name + "Count");
		for (int i = 0; i < count; i++) {
			inBox.Add (PlayerPrefs.GetInt (gameObject.name + i.ToString ()));
		}
	}
}
