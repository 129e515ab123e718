/*
 * Drives one purchase icon for shiireType. Start unlocks it if the shop at index GetShiireLimitNum
 * is sold out, then sets its look once: dimmed with lightSprite[1] while locked or unaffordable,
 * and lit with lightSprite[0] otherwise. Pressing the icon stops Scroll, and any later mouse
 * release restarts it. Clicking an unlocked, affordable icon starts the exec, charges the cost,
 * closes the menu and updates DagashiManager. Any other click plays the cancel sound.
 */
using UnityEngine;

public class ShiireSetIcon : MonoBehaviour 
{
	public int					shiireType;

	private GameManager			gameManagerScript;
	private ExecManager			execManagerScript;
	private SoundManager		soundManagerScript;
	private Scroll				scrollScript;
	private SpriteRenderer		myRenderer;

	// 光色変更オブジェクト
	public GameObject			colorDownObj;
	
	// 光色変更オブジェクト
	private SpriteRenderer		lightRenderer;
	
	// 光色変更用スプライト
	public Sprite[]				lightSprite;


	// Use this for initialization
	void Start () 
	{
		SetComponent();

		// 仕入れを使用可能にしていない
		if (!gameManagerScript.GetShiireIsOpen(shiireType))
		{
			// Only shop indices 0 to 8 are checked, so a limit number outside that range never
			// unlocks the icon here.
			for (int i = 0; i < 9; i ++)
			{
				// 指定した値の順番に売り切れた場合
				if (gameManagerScript.GetShopState(i) == GameManager.SHOP_STATE.SOLD_OUT
					&& i == gameManagerScript.GetShiireLimitNum(shiireType))
				{
					gameManagerScript.SetShiireIsOpen(shiireType);
				}
			}
		}

		InitColor();
	}

	//
	// 各種コンポーネントの取得をする
	// 
	private void SetComponent()
	{
		myRenderer = GetComponent<SpriteRenderer>();
		// Uses the sibling light02_on if it exists, and otherwise expects a sibling named
		// light01_on.
		if (transform.parent.transform.FindChild ("light02_on") != null)
		{
			lightRenderer = transform.parent.transform.FindChild ("light02_on").GetComponent<SpriteRenderer> ();
		}
		else
		{
			lightRenderer = transform.parent.transform.FindChild ("light01_on").GetComponent<SpriteRenderer> ();
		}
		gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();
		execManagerScript = GameObject.Find ("ExecManager").GetComponent<ExecManager> ();
		soundManagerScript = GameObject.Find ("SoundManager").GetComponent<SoundManager> ();
		scrollScript = GameObject.Find ("ScrollGrp").GetComponent<Scroll>();
	}

	//
	// 色を初期化
	// 
	private void InitColor()
	{
		// Runs only from Start, so later changes in money do not change the dimming from this
		// script.
		if (!gameManagerScript.GetShiireIsOpen(shiireType))
		{
			colorDownObj.GetComponent<SpriteRenderer>().enabled = true;
			lightRenderer.sprite = lightSprite[1];
		}
		else if (gameManagerScript.GetNowMoney() >= execManagerScript.GetCost (shiireType))
		{
			lightRenderer.sprite = lightSprite[0];
			colorDownObj.GetComponent<SpriteRenderer>().enabled = false;
		}
		else
		{
			lightRenderer.sprite = lightSprite[1];
			colorDownObj.GetComponent<SpriteRenderer>().enabled = true;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetMouseButtonUp(0))
		{
			// Any release anywhere re-enables scrolling, which pairs with the stop in OnMouseDown.
			scrollScript.SetIsScroll(true);
		}
	}

	//
	// アイコンのスケールを変更する
	// setState : 大きさの切り替え
	//
	public void SetScale(bool setState)
	{
		// 黒の時は通常のスケールにする
		if (myRenderer.color == GameManager.disabledColor)
		{
			// An icon in the disabled colour stays at scale 1 whichever way the toggle goes.
			this.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
		// false時は通常の時のスケールに設定
		else if (!setState)
		{
			this.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
		else
		{
			this.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
		}
	}

	void OnMouseDown()
	{
		// スクロールを止める
		scrollScript.SetIsScroll(false);
	}

	/// <summary>
	/// Ignored while the back key is active. A buy happens only when the icon is unlocked and
	/// current money is at least GetCost(shiireType).
	/// </summary>
	void OnMouseUpAsButton()
	{
		// バックボタンが押されたら
		if (GameObject.Find ("IconManager").GetComponent<IconManager> ().GetIsBackKey ())
		{
			return;
		}

		// 仕入れが可能になっているか
		if (gameManagerScript.GetShiireIsOpen(shiireType))
		{
			// 金を買えるかどうか
			if (gameManagerScript.GetNowMoney() >= execManagerScript.GetCost (shiireType))
			{
				// StartExec runs before the money is deducted.
				GameObject.Find ("ExecManager").GetComponent<ExecManager> ().StartExec (shiireType);
				gameManagerScript.AddMoney (-execManagerScript.GetCost ());
				
				// anntenaをログウィンドウのみにする
				GameObject.Find ("IconManager").GetComponent<IconManager> ().CloseMenu ();

				// 回復時間の設定をする
				GameObject.Find ("DagashiManager").GetComponent<DagashiManager> ().SetDagashiDeleteSpan ();

				// だがしのアルファ値変更
				GameObject.Find ("DagashiManager").BroadcastMessage ("InitAlpha", true);

				// 音を鳴らす
				soundManagerScript.PlaySE (SoundManager.SE.BUY);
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
