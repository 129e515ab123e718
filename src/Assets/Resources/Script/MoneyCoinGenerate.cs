/*
 * Spawns 20 to 39 coins by default, since the integer Random.Range excludes createMax. The coins
 * land within ±100 of the camera's x and ±200 in world y, and the spawner then destroys itself in
 * the same Start.
 */
using UnityEngine;

public class MoneyCoinGenerate : MonoBehaviour {

	public GameObject createObj;			//生成オブジェクト
	public int createMin     = 20;			//生成最低数
	public int createMax     = 40;			//生成最高数
	void Start () {
		int num = Random.Range( createMin, createMax );
		for( int i = 0; i < num; i++ ){
			Instantiate( createObj, new Vector3( Camera.main.transform.position.x + Random.Range( -100f, 100f ), Random.Range( -200f, 200f ), 0f ), Quaternion.identity );
		}
		Destroy( this.gameObject );
	}

	void Update () {
	}
}
