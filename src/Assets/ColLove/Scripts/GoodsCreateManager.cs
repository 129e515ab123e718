/*
 * Unlocks goods once a customer's tap count reaches a threshold. Each GoodsInfo entry links a
 * goodsId to one customer and a required tap total. CreateJudge checks the entries in order and
 * unlocks at most one per call: it records the goods, marks it new, spawns it and shows a notice.
 * The getters look entries up by goodsId with an offset of 27.
 */
using UnityEngine;
using System;

public class GoodsCreateManager : MonoBehaviour {

	CharaCreateManager charaCreateManagerScript;
	ZukanManager zukanManagerScript;
	ZukanDetailManager zukanDetailManagerScript;

	[Serializable]
	public class GoodsInfo {
		public int goodsId;
		public int customerId1;
		public int sumTapNum;
	}

	private const int goodsMax = 45;
	public GoodsInfo[] goodsInfo = new GoodsInfo[goodsMax];

	public GameObject goodsObj;

	void Start () {
		charaCreateManagerScript = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>();
		zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
		zukanDetailManagerScript = GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>();
	}

	void Update () {
	}

	public void CreateJudge(Vector3 createPosition) {
		for(int i = 0; i < goodsMax; i++ ) {
			int tapNum = 0;

			// A negative customerId1 means no customer, so tapNum stays 0. Any entry with
			// sumTapNum of 0 or less then unlocks at once.
			if(goodsInfo[i].customerId1 >= 0){
				tapNum += charaCreateManagerScript.GetTapNum(goodsInfo[i].customerId1); // 依頼主の叩いた回数を取得

			}
			if(goodsInfo[i].sumTapNum <= tapNum && !zukanManagerScript.IsGet(goodsInfo[i].goodsId)) { // 閾値をこえていたら図鑑フラグセット

				zukanManagerScript.SetIsGet(goodsInfo[i].goodsId);

				zukanDetailManagerScript.SetIsCreateNewMark(goodsInfo[i].goodsId);

				GameObject child = Instantiate(goodsObj, createPosition, Quaternion.identity);

				child.GetComponent<Goods>().SetInit(goodsInfo[i].goodsId);

				zukanDetailManagerScript.CreateNoticeObj(false);

				// Stops after the first unlock, so each call spawns at most one goods object, even
				// when several thresholds are met.
				break;
			}
		}
	}

	public int GetCustomerId(int goodsId, int customerIdNumber) {
		switch(customerIdNumber)
		{
		case 0:
			// Index is goodsId minus 27, so goodsId 27 maps to entry 0 and ids outside 27 to 71
			// run past the 45-entry array. Any customerIdNumber other than 0 returns -1.
			return goodsInfo[goodsId-27].customerId1;
		}
		return -1;
	}

	public int GetSumTapNum(int goodsId) {
		return goodsInfo[goodsId-27].sumTapNum;
	}

	public int GetNowSumTapNum(int goodsId) {
		int tapNum = 0;
		if(goodsInfo[goodsId-27].customerId1 >= 0){
			tapNum += charaCreateManagerScript.GetTapNum(goodsInfo[goodsId-27].customerId1); // 依頼主の叩いた回数を取得

		}

		// Caps progress at the threshold: 30 taps against a sumTapNum of 20 returns 20.
		tapNum = Mathf.Min(tapNum, goodsInfo[goodsId-27].sumTapNum);

		return tapNum;
	}
}
