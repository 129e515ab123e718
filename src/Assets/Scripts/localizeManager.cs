/*
 * Looks up text by key for the current language in the tab-separated Resources asset "localize",
 * loaded once on the first GetString into a static table all instances share; a missing key, a
 * short row or an empty cell returns the key itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class localizeManager : MonoBehaviour {

	public enum LANGUAGE {
		JPN,	//日本語
		CHN,	//中文
		KOR,	//한국어
	}

	//現在の言語
	public static LANGUAGE currentLanguage = LANGUAGE.JPN;

	//テキスト表 key -> key,JPN,CHN,KOR
	private static Dictionary<string, string[]> textTbl;

	//localize.txtを読込む 1行 = key<TAB>JPN<TAB>CHN<TAB>KOR、#で始まる行はコメント
	private static void LoadText () {
		textTbl = new Dictionary<string, string[]> ();
		foreach (string line in Resources.Load<TextAsset> ("localize").text.Split (new[] { "\r\n", "\n" }, StringSplitOptions.None)) {
			if (line == "" || line.StartsWith ("#")) {
				continue;
			}
			string[] data = line.Split ('\t');
			textTbl[data[0]] = data;
		}
	}

	//現在の言語のテキスト、なければキーそのまま
	public string GetString (string key) {
		if (textTbl == null) {
			LoadText ();
		}
		string[] data;
		// Column 0 holds the key, so KOR (2) reads column 3.
		int index = (int)currentLanguage + 1;
		if (textTbl.TryGetValue (key, out data) && index < data.Length && data[index] != "") {
			return data[index];
		}
		return key;
	}
}
