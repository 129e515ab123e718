/*
 * Spawns and saves the trash pieces in the room and counts taps toward gacha coins. Start
 * registers this object with the ExecManager on ExecGomiManager. Exec and ExecFromLoad each have
 * an even chance to add one trash piece near a random spawn point while the count is under ten.
 * Save writes the counters and each trash sprite to PlayerPrefs, and Load rebuilds that many
 * pieces.
 */
using UnityEngine;

public class GomiCreateManager : MonoBehaviour {
	public GameObject createGomiObj;
	private const int trashCreateMax = 10;

	public GameObject createGatyaCoinObj;
	public int gatyaCoinCreateNum = 100;

	public GameObject[] gomiPointObj;

	public Sprite[] gomiSprite;

	private ExecManager execManagerScript;

	private int trashCreateCount;
	private int gatyaCoinCreateCount;

	// Use this for initialization
	void Start () {
		execManagerScript = GameObject.Find("ExecGomiManager").GetComponent<ExecManager>();
		execManagerScript.SetExecObject(gameObject);
		execManagerScript.StartExec(0);
	}

	private void Exec(){
		// The cap counts pieces spawned minus those reported through SubTrashCreateCount, so it
		// holds only if every removal calls it.
		if(trashCreateMax > trashCreateCount){
			if(Random.Range(0, 100) < 50){
				GameObject trashObj = Instantiate(createGomiObj, (gomiPointObj[Random.Range(0, gomiPointObj.Length)].transform.position + new Vector3(Random.Range(-20f, 20f), Random.Range(-20f, 20f), 0)), Quaternion.identity);
				trashObj.transform.SetParent(GameObject.Find("SetColliderGrp").transform);
				// The sprite index is 0 to 3, because the int Random.Range excludes 4.
				trashObj.GetComponent<Trash>().SetSprite(Random.Range(0, 4));
				trashObj.name = "Trash";

				trashCreateCount++;
			}
		}
	}

	public void ExecFromLoad(){
		if(trashCreateMax > trashCreateCount){
			if(Random.Range(0, 100) < 50){
				GameObject trashObj = Instantiate(createGomiObj, (gomiPointObj[Random.Range(0, gomiPointObj.Length)].transform.position + new Vector3(Random.Range(-20f, 20f), Random.Range(-20f, 20f), 0)), Quaternion.identity);
				trashObj.transform.SetParent(GameObject.Find("SetColliderGrp").transform);
				trashObj.GetComponent<Trash>().SetSprite(Random.Range(0, 4));
				trashObj.name = "Trash";

				trashCreateCount++;
			}
		}
	}

	public void AddTapNum(Vector3 gatyaPosition){
		gatyaCoinCreateCount += 1;

		// With the default of 100, the hundredth tap spawns a coin at the given position and the
		// count restarts.
		if(gatyaCoinCreateCount >= gatyaCoinCreateNum){
			Instantiate(createGatyaCoinObj, gatyaPosition, Quaternion.identity);

			gatyaCoinCreateCount = 0;
		}
	}

	public Sprite GetGomiSprite(int index){
		return this.gomiSprite[index];
	}

	public void SubTrashCreateCount(){
		trashCreateCount -= 1;
	}

	public void Save(){
		PlayerPrefs.SetInt("trashCreateCount", trashCreateCount);
		PlayerPrefs.SetInt("trashGatyaCoinCreateCount", gatyaCoinCreateCount);

		int index = 0;
		// Indices are written in FindGameObjectsWithTag order, so pieces must carry the Trash tag
		// to be saved; their positions are not stored.
		GameObject[] gomis = GameObject.FindGameObjectsWithTag("Trash");
		foreach(GameObject gomi in gomis){
			int gomiIndex = gomi.GetComponent<Trash>().GetSpriteIndex();
			PlayerPrefs.SetInt("trashIndex" + index.ToString(), gomiIndex);

			index++;
		}
	}

	public void Load(){
		// Both counters are written together, so the presence of this one key decides whether
		// either is read.
		if(!(PlayerPrefs.HasKey("trashCreateCount"))){
			trashCreateCount = 0;
			gatyaCoinCreateCount = 0;
		} else {
			trashCreateCount = PlayerPrefs.GetInt("trashCreateCount");
			gatyaCoinCreateCount = PlayerPrefs.GetInt("trashGatyaCoinCreateCount");

			
			// Pieces are rebuilt at fresh random spawn points; only their sprite indices come from
			// the save.
			for(int index = 0; index < trashCreateCount; index++){
				GameObject trashObj = Instantiate(createGomiObj, (gomiPointObj[Random.Range(0, gomiPointObj.Length)].transform.position + new Vector3(Random.Range(-20f, 20f), Random.Range(-20f, 20f), 0)), Quaternion.identity);
				trashObj.transform.SetParent(GameObject.Find("SetColliderGrp").transform);
				trashObj.name = "Trash";
				
				trashObj.GetComponent<Trash>().SetSprite(PlayerPrefs.GetInt("trashIndex" + index.ToString()));
			}
		}
	}
}
