/*
 * Holds the BGM, sound effect and push toggles, all on by default. Setting BGM or sound effects
 * also passes the value to the SoundManager found by name, and all three persist in PlayerPrefs as
 * 1 or 0.
 */
using UnityEngine;

public class OptionManager : MonoBehaviour {

	public Sprite[] onOffSprite = new Sprite[2];	//0:ON 1:OFF

	private bool isBgm = true;
	private bool isSe = true;
	private bool isPush = true;

	public bool GetIsBgm () {
		return isBgm;
	}

	public bool GetIsSe () {
		return isSe;
	}

	public bool GetIsPush () {
		return isPush;
	}

	public void SetIsBgm (bool isOn) {
		isBgm = isOn;
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().SetBGMMode (isBgm);
	}

	public void SetIsSe (bool isOn) {
		isSe = isOn;
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().SetSEMode (isSe);
	}

	public void SetIsPush (bool isOn) {
		isPush = isOn;
	}

	public Sprite GetSprite (bool isOn) {
		if (isOn) {
			return onOffSprite[0];
		}
		return onOffSprite[1];
	}

	//保存
	public void Save () {
		PlayerPrefs.SetInt ("isBgm", isBgm ? 1 : 0);
		PlayerPrefs.SetInt ("isSe", isSe ? 1 : 0);
		PlayerPrefs.SetInt ("isPush", isPush ? 1 : 0);
	}

	//読込 音の設定はサウンドマネージャに反映
	public void Load () {
		// Without the isBgm key nothing was saved, so the defaults stay and SoundManager is not
		// touched.
		if (!PlayerPrefs.HasKey ("isBgm")) {
			return;
		}
		isPush = PlayerPrefs.GetInt ("isPush") == 1;
		SetIsBgm (PlayerPrefs.GetInt ("isBgm") == 1);
		SetIsSe (PlayerPrefs.GetInt ("isSe") == 1);
	}
}
