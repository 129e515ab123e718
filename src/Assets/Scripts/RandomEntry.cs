/*
 * Picks an id at random, with each id's chance proportional to its weight. Callers clear the list
 * with Init, register id/weight pairs with Add, then call Get.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomEntry : MonoBehaviour {

	
	[System.Serializable]
	public class EntryInfo
	{
		public int id;
		public int weight;
	}

	public List<EntryInfo> entryList = new List<EntryInfo>();


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// ひとつづつ追加する場合は一度消去→追加の順に
	public void Init()
	{
		entryList.Clear();	// 当選管理地をクリア
	}

	public void Add(int id, int weight)
	{
		var info = new EntryInfo();
		info.id = id;
		info.weight = weight;

		entryList.Add(info);
	}

	public int Get()
	{
		if (entryList.Count == 0)
		{
			return -1;
		}

		// 登録された重みの合算値を取る
		int total = 0;
		for(int i=0;i<entryList.Count;i++)
		{
			total += entryList[i].weight;
		}

		// 0～合算値の範囲でランダム値を取り出す
		int rnd = Random.Range(0, total);

		total = 0; // 初期化

		// Example: weights 1 and 3 give a total of 4, and rnd falls in 0..3 because integer
		// Random.Range excludes its max. rnd 0 returns the first id, and rnd 1 to 3 return the
		// second.
		for(int i = 0; i < entryList.Count; ++i)
		{
			// 重みを順次合算していく
			total += entryList[i].weight;
			if (rnd < total)
			{
				// 合算値がランダム値を超えたら終了
				return entryList[i].id;
			}
		}

		Debug.DebugBreak();
		return -1;	// ここに来るのはバグです・・・
	}
}
