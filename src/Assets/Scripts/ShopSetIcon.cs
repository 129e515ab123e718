/*
 * Manages the shop icon at index buttonType using its GameManager state, where the code tells
 * CLOSE, OPEN and SOLD_OUT apart. A CLOSE shop opens once the number of sold-out shops among
 * indices 0 to 8 reaches its GetShopLimit. While the shop is OPEN, the colorDownObj overlay shows
 * whenever money is below its price. Clicking an open, affordable shop charges the price, marks it
 * SOLD_OUT, spawns an animated soldOutObj under the parent and calls SetUpInterior(false) on every
 * InteriorSet object.
 */
using UnityEngine;

public class ShopSetIcon : MonoBehaviour 
{
	public int buttonType;		//	マジックナンバー
	private GameManager gameManagerScript;
	private SoundManager soundManagerScript;

	public GameObject colorDownObj;		//枠外れている場合に表示
	public GameObject conditionObj;		//条件用
	public GameObject soldOutObj;		//売り切れ用

	// Use this for initialization
	void Start () 
	{
		gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();
		soundManagerScript = GameObject.Find ("SoundManager").GetComponent<SoundManager> ();

		//　初期設定
		if (gameManagerScript.GetNowMoney() < gameManagerScript.GetShopNeedMoney(buttonType)
		    && gameManagerScript.GetShopState(buttonType) == GameManager.SHOP_STATE.OPEN)
		{
			// At start, the overlay is turned on only for an open shop the player cannot afford.
			colorDownObj.GetComponent<SpriteRenderer>().enabled = true;
		}

		if (gameManagerScript.GetShopState(buttonType) == GameManager.SHOP_STATE.SOLD_OUT)
		{
			// This marker gets no SetIsMove call, so it appears without the pop animation.
			GameObject spawnPrefab = Instantiate(soldOutObj, this.transform.parent.transform.position, Quaternion.identity);
			spawnPrefab.transform.SetParent(this.transform.parent.transform);
		}

		if (gameManagerScript.GetShopState(buttonType) != GameManager.SHOP_STATE.CLOSE)
		{
			// The condition marker is kept only while the shop is still CLOSE.
			Destroy(conditionObj);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// 条件が合ったら条件外す
		if (gameManagerScript.GetShopState(buttonType) == GameManager.SHOP_STATE.CLOSE)
		{
			// Counted every frame while the shop is closed. For example, a limit of 3 opens the
			// shop as soon as three of the nine shops are sold out.
			int count = 0;
			for (int i = 0; i < 9; i ++)
			{
				if (gameManagerScript.GetShopState(i) == GameManager.SHOP_STATE.SOLD_OUT)
				{
					count ++;
				}
			}

			if (count >= gameManagerScript.GetShopLimit(buttonType))
			{
				gameManagerScript.SetShopState(buttonType, GameManager.SHOP_STATE.OPEN);
				colorDownObj.GetComponent<SpriteRenderer>().enabled = false;
				Destroy(conditionObj);
			}
		}

		if (gameManagerScript.GetNowMoney() < gameManagerScript.GetShopNeedMoney(buttonType)
		    && gameManagerScript.GetShopState(buttonType) == GameManager.SHOP_STATE.OPEN)
		{
			colorDownObj.GetComponent<SpriteRenderer>().enabled = true;
		}
		else if (gameManagerScript.GetShopState(buttonType) == GameManager.SHOP_STATE.OPEN)
		{
			// In the SOLD_OUT and CLOSE states the overlay is left as it is.
			colorDownObj.GetComponent<SpriteRenderer>().enabled = false;
		}
	}

	void OnMouseUpAsButton()
	{
		// バックボタンが押されたら
		if (GameObject.Find ("IconManager").GetComponent<IconManager> ().GetIsBackKey ())
		{
			return;
		}

		// 条件が合っているか
		if (gameManagerScript.GetShopState(buttonType) == GameManager.SHOP_STATE.OPEN)
		{
			// 条件が在っているか
			if (gameManagerScript.GetNowMoney() >= gameManagerScript.GetShopNeedMoney(buttonType))
			{
				//　お金を減らす
				gameManagerScript.AddMoney(-gameManagerScript.GetShopNeedMoney(buttonType));

				//　オブジェクトを消し、枠を作る。
				gameManagerScript.SetShopState(buttonType, GameManager.SHOP_STATE.SOLD_OUT);

				GameObject spawnPrefab = Instantiate(soldOutObj, this.transform.parent.transform.position, Quaternion.identity);
				spawnPrefab.transform.SetParent(this.transform.parent.transform);
				// Only markers spawned by a purchase play the pop animation.
				spawnPrefab.GetComponent<SoldOut>().SetIsMove();
				
				// 部屋の模様変化をする
				GameObject[] interiorObjData = GameObject.FindGameObjectsWithTag("InteriorSet");
				foreach(GameObject obj in interiorObjData)
				{
					obj.GetComponent<InteriorSet>().SetUpInterior(false);
				}
				soundManagerScript.PlaySE(SoundManager.SE.BUY);
			} 
			else
			{
				soundManagerScript.PlaySE (SoundManager.SE.BUTTON_CANSEL);
			}
		} 
		else
		{
			soundManagerScript.PlaySE (SoundManager.SE.BUTTON_CANSEL);
		}
	}
}
