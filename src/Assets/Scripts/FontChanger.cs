/*
 * Sets a Text's font to the font array entry of the current language.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontChanger : MonoBehaviour {

	public Font[] font;		//言語ごとのフォント localizeManager.LANGUAGEの順

	//現在の言語のフォントにする
	public void ChangeFont (Text text) {
		text.font = font[(int)localizeManager.currentLanguage];
	}
}
