/*
 * Tracks which of the 144 collection entries are obtained and supplies each entry's sprite,
 * tinting unobtained ones solid black. The flags persist in PlayerPrefs as isGet0 to isGet143.
 */
using UnityEngine;

public class ZukanManager : MonoBehaviour {

	//図鑑の数 0-26ガキ 27-71グッズ 72-80思い出 81-98手紙 99-143ガチャ
	private const int zukanMax = 144;

	public Sprite[] zukanSprite = new Sprite[zukanMax];	//図鑑IDごとの画像
	public bool isAllOpen;		//全部開放(デバッグ用)

	private bool[] isGet = new bool[zukanMax];		//獲得済みか

	public bool IsGet (int id) {
		return isGet[id];
	}

	public void SetIsGet (int id) {
		isGet[id] = true;
	}

	public Sprite GetSprite (int id) {
		return zukanSprite[id];
	}

	//獲得済みなら元の色、未獲得ならシルエット
	public Color GetColor (int id) {
		if (IsGet (id)) {
			return new Color (1.0f, 1.0f, 1.0f, 1.0f);
		}
		return new Color (0.0f, 0.0f, 0.0f, 1.0f);
	}

	//保存
	public void Save () {
		for (int i = 0; i < zukanMax; i++) {
			PlayerPrefs.SetInt ("isGet" + i.ToString (), isGet[i] ? 1 : 0);
		}
	}

	//読込
	public void Load () {
		// Without isGet0 nothing was saved, so every flag stays false.
		if (!PlayerPrefs.HasKey ("isGet0")) {
			return;
		}
		for (int i = 0; i < zukanMax; i++) {
			isGet[i] = PlayerPrefs.GetInt ("isGet" + i.ToString ()) == 1;
		}
	}
}
