/*
 * Hides a category's marker sprite when every id in that category's range either has no mark
 * created or has had its mark tapped. Each category's id range is written inline, except letters,
 * which use the bounds from ZukanDetailManager. Start runs the check once, and the public method
 * can be called again later.
 */
using UnityEngine;

public class CategoryNewMark : MonoBehaviour {
	
	public ZukanDetailManager.OBJ_TYPE categoryType;//どのカテゴリーか
	
	private ZukanDetailManager zukanDetailManagerScript;
	
// Use this for initialization
	void Start () {
		zukanDetailManagerScript = GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>();
		CheackNewMark();
	}
	
// Update is called once per frame
	void Update () {
		
	}
	
	public void CheackNewMark() {
		// Starts true and turns false at the first id that has a mark but no tap. A category with
		// no case leaves it true, which hides the sprite. The method only ever disables the sprite
		// and never turns it back on.
		bool isAllTap = true;
		
		switch(categoryType) {
		case ZukanDetailManager.OBJ_TYPE.GAKI://画鋲ガキ
			for(int i=0; i<=26; i++) {
				if(zukanDetailManagerScript.GetIsCreateNewMark(i) && !zukanDetailManagerScript.GetIsTapNewMark(i)) {
					isAllTap = false;
				}
			}
			break;
			
		case ZukanDetailManager.OBJ_TYPE.GOODS://画鋲小物
			for(int i=27; i<=71; i++) {
				if(zukanDetailManagerScript.GetIsCreateNewMark(i) && !zukanDetailManagerScript.GetIsTapNewMark(i)) {
					isAllTap = false;
				}
			}
			break;
			
		case ZukanDetailManager.OBJ_TYPE.OMOIDE://画鋲思い出
			for(int i=72; i<=80; i++) {
				if(zukanDetailManagerScript.GetIsCreateNewMark(i) && !zukanDetailManagerScript.GetIsTapNewMark(i)) {
					isAllTap = false;
				}
			}
			break;
			
		case ZukanDetailManager.OBJ_TYPE.LETTER://画鋲手紙
			for(int i=ZukanDetailManager.letterIdMin; i<=ZukanDetailManager.letterIdMax; i++) {
				if(zukanDetailManagerScript.GetIsCreateNewMark(i) && !zukanDetailManagerScript.GetIsTapNewMark(i)) {
					isAllTap = false;
				}
			}
			break;
		}

		if(isAllTap) GetComponent<SpriteRenderer>().enabled = false;
	}
}
