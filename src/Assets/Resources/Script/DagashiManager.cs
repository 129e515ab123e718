/*
 * Hides the shop's sweets displays one by one while an ExecManager sale runs. The sale time is
 * split into ten equal spans, and each time the elapsed seconds pass the next span boundary, the
 * first still-active DagashiObj is switched off. When the sale is finished, every display is
 * switched off and the count resets. SetDagashiDeleteSpan sets the span at sale start. Save and
 * Load persist the count and span so that Load can rebuild which displays remain.
 */
using UnityEngine;

public class DagashiManager : MonoBehaviour {

	ExecManager  execManagerScript;			//エグゼマネージャのスクリプト
	public GameObject[] dagashiSetObj;		//駄菓子セットオブジェクト

	float deleteSpan = 0.0f;				//削除間隔(割ってするため)
	int   deleteCount = 1;					//削除カウント
	void Start () {
		execManagerScript = GameObject.Find( "ExecManager" ).GetComponent<ExecManager>();
	}
	
	void Update () {
		//商品がなくなったか
		if( execManagerScript.IsFinish() == false ){
			// With a 600-second sale the span is 60, so the first display goes at 60 seconds and
			// the next at 120. The count advances once per boundary even if no display was still
			// active.
			if( execManagerScript.GetElapseSec() >= deleteSpan * deleteCount ){
				for( int i = 0; i < dagashiSetObj.Length; i++ ){
					if( dagashiSetObj[i].GetComponent<DagashiObj>().GetIsShiireActive() == true ){
						dagashiSetObj[i].GetComponent<DagashiObj>().SetIsShiireActive( false );
						//判断のため
						break;
					}
				}
				deleteCount += 1;
			}
		}else{
			deleteCount = 1;
			for( int i = 0; i < dagashiSetObj.Length; i++ ){
				if( dagashiSetObj[i].GetComponent<DagashiObj>().GetIsShiireActive() == true ){
					dagashiSetObj[i].GetComponent<DagashiObj>().SetIsShiireActive( false );
				}
			}
		}
	}
	public void SetDagashiDeleteSpan() {
		if( execManagerScript == null ){
			execManagerScript = GameObject.Find( "ExecManager" ).GetComponent<ExecManager>();
		}
		// The total sale time is divided by 10, so displays disappear at ten evenly spaced points.
		deleteSpan = (float)execManagerScript.GetTime() / 10f;
		deleteCount = 1;
	}
	//保存
	public void Save() {
		PlayerPrefs.SetInt( "deleteCount", deleteCount );
		PlayerPrefs.SetFloat( "deleteSpan", deleteSpan );
	}
	//読込
	public void Load() {
		// No saved count means nothing was saved before, so the current values stay.
		if( PlayerPrefs.HasKey( "deleteCount" ) == false ){
			return;
		}
		deleteCount = PlayerPrefs.GetInt( "deleteCount" );
		deleteSpan = PlayerPrefs.GetFloat( "deleteSpan" );
		execManagerScript = GameObject.Find( "ExecManager" ).GetComponent<ExecManager>();
		if( execManagerScript.IsFinish() == false ){
			// Moves the count past every boundary already reached. For example, a span of 60 and
			// 130 elapsed seconds give a count of 3, so displays 0 and 1 are switched off below.
			while( execManagerScript.GetElapseSec() >= deleteSpan * deleteCount ){
				deleteCount += 1;
			}
			for( int i = 0; i < dagashiSetObj.Length; i++ ){
				dagashiSetObj[i].GetComponent<DagashiObj>().SetIsShiireActive(true);
			}
			for( int i = 0; i < deleteCount - 1; i++ ){
				dagashiSetObj[i].GetComponent<DagashiObj>().SetIsShiireActive(false);
			}
		}else{
			for( int i = 0; i < dagashiSetObj.Length; i++ ){
				dagashiSetObj[i].GetComponent<DagashiObj>().SetIsShiireActive(false);
			}
		}
	}
}
